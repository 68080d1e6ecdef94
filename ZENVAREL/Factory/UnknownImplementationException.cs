/*
 * Exception for a CreationId with no known TInterface implementation; the message names both.
 */
using System;

namespace ZENVAREL.Factory
{
    public class UnknownImplementationException<TInterface> : Exception
    {
        public CreationId Id
        {
            get;
        }

        public UnknownImplementationException(CreationId Id)
            : base(string.Format("No implementation to create a {0} from {1}", typeof (TInterface), Id))
        {
            this.Id = Id;
        }
    }
}

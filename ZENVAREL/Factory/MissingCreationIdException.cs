/*
 * Exception type with a private get-only Type property and only the default constructor.
 */
using System;

namespace ZENVAREL.Factory
{
    public class MissingCreationIdException : Exception
    {
        Type Type
        {
            get;
        }
    }
}

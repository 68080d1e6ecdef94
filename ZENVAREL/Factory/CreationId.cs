/*
 * A non-empty string identifier naming creatable types, attached to classes through
 * CreationIdAttribute and carried in events by CreationIdEventArgs. The Equals overloads compare
 * the id text with ordinal string equality. The class does not override Equals(object) or
 * GetHashCode, so collections compare instances by reference.
 */
using System;
using System.Linq;

namespace ZENVAREL.Factory
{
    public class CreationId
    {
        private readonly string m_strId;

        public string Id => m_strId;

        public CreationId(string strId)
        {
            if (string.IsNullOrEmpty(strId))
                throw new ArgumentNullException(nameof(strId));

            m_strId = strId;
        }

        public static implicit operator string(CreationId id)
        {
            // A null CreationId converts to an empty string rather than null.
            return id?.Id ?? string.Empty;
        }

        public bool Equals(CreationId TestId)
        {
            return TestId != null && string.Equals(m_strId, TestId.m_strId);
        }

        public bool Equals(string strTestId)
        {
            return !string.IsNullOrEmpty(strTestId) && string.Equals(m_strId, strTestId);
        }

        public override string ToString()
        {
            return Id;
        }

        public static CreationId From(object oCreateableObject)
        {
            // Throws InvalidOperationException from First when the object's type has no
            // CreationIdAttribute.
            return oCreateableObject.GetType().GetAttributes<CreationIdAttribute>(true).First().Id;
        }

        public static bool Equals(CreationId A, CreationId B)
        {
            // This is a reference comparison, since no == operator is defined; it is true for two
            // nulls or for the same instance.
            if (A == B)
                return true;

            return A != null && A.Equals(B);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CreationIdAttribute : Attribute
    {
        private readonly CreationId m_Id;

        public CreationId Id => m_Id;

        public CreationIdAttribute(string strId)
        {
            m_Id = new CreationId(strId);
        }

        public static CreationId Find<T>()
        {
            return Find(typeof(T));
        }

        public static CreationId Find(Type t)
        {
            // Looks only at the type itself, not its base classes, and returns null when no
            // attribute is found.
            object[] arr = t.GetCustomAttributes(typeof(CreationIdAttribute), false);

            if (arr.Length == 0)
                return null;

            return ((CreationIdAttribute)arr[0]).Id;
        }
    }

    public class CreationIdEventArgs : EventArgs
    {
        public CreationId Id
        {
            get;
        }

        public CreationIdEventArgs(CreationId NewId)
        {
            Id = NewId ?? throw new ArgumentNullException(nameof(NewId));
        }
    }
}

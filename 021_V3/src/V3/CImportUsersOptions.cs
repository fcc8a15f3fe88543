using System;

namespace V3
{
    /// <summary>
    /// One field of a user import: the user field (Field, e.g. Username, Firstname, Email) and the
    /// source field that gives it (Value).
    /// </summary>
    public class CImportUsersOptions
    {
        public string Field { get; set; }
        public string Value { get; set; }
    }
}

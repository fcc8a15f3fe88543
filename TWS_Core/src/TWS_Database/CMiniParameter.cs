/*
 * A parameter's name and value, with edit and display flags.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CMiniParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Starts true, but CObjectsShrinker sets it to false when IsEditable is not among the kept
        /// names.
        /// </summary>
        public bool IsEditable { get; set; } = true;
        public bool IsDisplay { get; set; } = true;
    }
}

// Stand-in for the P4API library (no registry serves it): the results of Perforce commands.
using System;
using System.Collections.Generic;

namespace P4API
{
    /// <summary>
    /// One record of a command's result: its fields by name.
    /// </summary>
    public class P4Record
    {
        /// <summary>
        /// Initialises a record with its fields.
        /// </summary>
        public P4Record(Dictionary<string, string> fields)
        {
            this.Fields = fields;
        }

        /// <summary>
        /// The record's fields by name.
        /// </summary>
        public Dictionary<string, string> Fields { get; private set; }
    }

    /// <summary>
    /// The result of a command: its records and its errors.
    /// </summary>
    public class P4RecordSet
    {
        /// <summary>
        /// Initialises a result.
        /// </summary>
        public P4RecordSet(IEnumerable<P4Record> records, IEnumerable<string> errors)
        {
            this.Records = new List<P4Record>(records).ToArray();
            this.Errors = new List<string>(errors).ToArray();
        }

        /// <summary>
        /// The records returned.
        /// </summary>
        public P4Record[] Records { get; private set; }

        /// <summary>
        /// The errors reported.
        /// </summary>
        public string[] Errors { get; private set; }
    }

    /// <summary>
    /// A pending changelist.
    /// </summary>
    public class P4PendingChangelist
    {
        /// <summary>
        /// Initialises a changelist with its number.
        /// </summary>
        public P4PendingChangelist(int number)
        {
            this.Number = number;
        }

        /// <summary>
        /// The changelist number.
        /// </summary>
        public int Number { get; private set; }
    }
}

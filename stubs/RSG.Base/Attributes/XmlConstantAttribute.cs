// Stand-in for the maker's RSG.Base library (no registry serves it): XML constant attribute.
using System;

namespace RSG.Base.Attributes
{
    /// <summary>
    /// The constant that stands for a value in XML.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class XmlConstantAttribute : Attribute
    {
        /// <summary>
        /// Initialises a new instance with its constant.
        /// </summary>
        public XmlConstantAttribute(string constant)
        {
            this.Constant = constant;
        }

        /// <summary>
        /// The constant written in XML.
        /// </summary>
        public string Constant { get; private set; }
    }
}

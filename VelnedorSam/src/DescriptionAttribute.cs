/*
 * Custom attribute that stores one description string, set at construction and exposed read-only
 * through the Description property.
 */
using System;

namespace Velnedor.Sam
{
    public class DescriptionAttribute : Attribute
    {
        private string _description;

        public DescriptionAttribute(string description)
        {
            _description = description;
        }

        public string Description
        {
            get { return _description; }
        }
    }
}

using Mivotor.Common.Serialization;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// this Custom column type has the same parameters for Atributes as the CustomColumn defined elsewhere 
    /// but to avoid cross linking of projects this class has been defined
    /// </summary>
    public class CustomColumnProxy
    {
        /// <summary>
        /// gets or sets the name of the column 
        /// </summary>
        public string MappingName { get; set; }

        /// <summary>
        /// Gets or Sets the Description of the column
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets the short name of the column to be used in bindings
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// Gets or Sets the Changestate that will say if the column should e added or removed.
        /// </summary>
        public ColumnChangeState ColumnChangeState { get; set; }
    }
}

using System.Linq;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// An item of an autocompletion list.
    /// </summary>
    public class AutocompleteItem
    {
        private string m_Replacement;

        /// <summary>
        /// Creates a new autocompletion item.
        /// </summary>
        public AutocompleteItem()
        {
            // Id, Group and Description start as empty strings. Continuation, Tag and Replacement
            // start as null.
            this.Id = string.Empty;
            this.Group = string.Empty;
            this.Description = string.Empty;
        }

        /// <summary>
        /// Gets or sets the identifier of the item.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the description of the item.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or set the replacement string required after accepting
        /// the item from the completion list.
        /// </summary>
        /// <remarks>
        /// If no replacement has been set, the <see cref="Id"/> is returned.
        /// </remarks>
        public string Replacement
        {
            get
            {
                // Only null falls back to Id. An empty string set as replacement is returned as
                // is.
                if (m_Replacement != null)
                {
                    return m_Replacement;
                }
                // The fallback reads Id on each call, so later changes to Id show through.
                return this.Id;
            }
            set
            {
                // Assigning null restores the fallback to Id.
                m_Replacement = value;
            }
        }

        /// <summary>
        /// The group name of the item.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Gets or sets a string to be appended every time the autocompletion
        /// of the item is accepted.
        /// </summary>
        public string Continuation { get; set; }

        /// <summary>
        /// Gets or sets the index of the image to be displayed next to
        /// the item in the completion list.
        /// </summary>
        /// <value>
        /// This value is zero-based.
        /// </value>
        /// <remarks>
        /// Using an image index of
        /// <see cref="AutocompleteForm.NoImageIndex"/> will not display an image.
        /// </remarks>
        public int ImageIndex { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="StringRange"/> of the freetext string
        /// which matches the interpreted part of the <see cref="Id"/>.
        /// </summary>
        public StringRange IdMatch { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="StringRange"/> of the freetext string
        /// which matches the interpreted part of the <see cref="Description"/>.
        /// </summary>
        public StringRange DescriptionMatch { get; set; }

        /// <summary>
        /// Gets or sets the match error.
        /// </summary>
        public int MatchError { get; set; }

        /// <summary>
        /// Gets or sets the Tag property, which may be used to find platform
        /// specific objects from a known type.
        /// </summary>
        public object Tag { get; set; }
    }
}

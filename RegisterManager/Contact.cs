namespace RegisterManager
{
    /// <summary>
    /// The contact a registration is made for
    /// </summary>
    public class Contact
    {
        public string Orga { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Country { get; set; }

        /// <summary>
        /// The contact's fields for the registration request, separated by the delimiter
        /// </summary>
        public string ToParamString(string delimiter)
        {
            // A null field is joined as empty text, so all four fields and three delimiters are
            // always there.
            return Orga + delimiter + Name + delimiter + Email + delimiter + Country;
        }
    }
}

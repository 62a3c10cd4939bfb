namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Dictionaries
{
    /// <summary>
    /// Entry of the tax office dictionary. Code and Name are set only by this constructor, and
    /// TaxOfficesDictionary keys entries by Code.
    /// </summary>
    public class TaxOffice
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaxOffice"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="name">The name.</param>
        public TaxOffice(string code, string name)
        {
            Code = code;
            Name = name;
        }

        /// <summary>
        /// Kod urzędu
        /// </summary>
        /// <value>The code.</value>
        public string Code { get; private set; }

        /// <summary>
        /// Nazwa Urzędu
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; private set; }
    }
}

namespace IDRSNET
{
    /// <summary>
    /// This LanguageCandidate structure specifies language type estimation 
    /// candidate and its confidence level
    /// </summary>
    internal struct LanguageCandidate
    {
        #region LanguageCandidate Members

        public Language evLanguage;
        public uint uiConfidenceLevel;
        
        public LanguageCandidate(CLanguageCandidate _class)
        {
            this.evLanguage = _class.Language;
            this.uiConfidenceLevel = _class.ConfidenceLevel;
        }

        #endregion

    }

    /// <summary>
    /// LanguageCandidate C# wrapper class
    /// </summary>
    public class CLanguageCandidate
    {

        #region Constructors

        public CLanguageCandidate() 
        {
        } 

        ~CLanguageCandidate()
        {
        }
        #endregion

        #region Internal routines

        internal CLanguageCandidate(LanguageCandidate _struct)
        {
            this.Update(_struct);
        }

        internal void Update(LanguageCandidate _struct)
        {
            this.Language = _struct.evLanguage;
            this.ConfidenceLevel = _struct.uiConfidenceLevel;   
        }

        internal LanguageCandidate ToStruct()
        {
            return new LanguageCandidate()
            {
                evLanguage = this.Language,
                uiConfidenceLevel = this.ConfidenceLevel
            };
        }
        #endregion

        #region Properties
        /// <summary>
        /// This property specifies the language type.
        /// </summary>
        public Language Language { get; set; }
        /// <summary>
        /// This property contains an integer from 0 to 100 denoting how sure the engine is that 
        /// Language is the correct language.
        /// </summary>
        public uint ConfidenceLevel { get; set; }
        #endregion
    }

}

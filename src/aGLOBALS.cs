namespace MelneVia
{
    /// <summary>
    /// Values shared by the reports.
    /// </summary>
    class aGLOBALS
    {
        /// <summary>
        /// The product owner's name, written before "’s Automated HIPAA IT Security Compliance
        /// Module" in the reports.
        /// </summary>
        public string companyName()
        {
            return "alveRel";
        }
    }
}

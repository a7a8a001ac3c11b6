namespace Common
{
    /// <summary>
    /// A global or local define: the main property of an object set from one or two references
    /// and an operator.
    /// </summary>
    public class DEFINE
    {
        /// <summary>
        /// Get or set the object the define drives
        /// </summary>
        public string MainObjID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the driven property ("DP", "PRES", "DUTY(2)", ...)
        /// </summary>
        public string MainProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the operator between the references ("MINUS", "DIVIDE", "+", ...)
        /// </summary>
        public string OperatorName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the first referenced object
        /// </summary>
        public string FirstRefID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the first referenced object's type ("STREAM", "FLASH", ...)
        /// </summary>
        public string FirstRefType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the first referenced property, with its unit in parentheses
        /// </summary>
        public string FirstRefProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the first component of the first reference's component range (0: none)
        /// </summary>
        public int FirstRefCStartComp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the last component of the first reference's component range
        /// </summary>
        public int FirstRefCEndComp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the second referenced object
        /// </summary>
        public string SecondRefID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the second referenced object's type
        /// </summary>
        public string SecondRefType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the second referenced property, or a constant
        /// </summary>
        public string SecondRefProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the first component of the second reference's component range (0: none)
        /// </summary>
        public int SecondRefCStartComp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the last component of the second reference's component range
        /// </summary>
        public int SecondRefCEndComp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the constant value of the define, as text
        /// </summary>
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tray number the define refers to
        /// </summary>
        public int TrayNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the define as written in the source model
        /// </summary>
        public string P2DefineExpression
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the column spec variable path the define was written to
        /// </summary>
        public string sColumnSpecName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the define is global
        /// </summary>
        public bool bGlobalDefine
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the define links to a calculator
        /// </summary>
        public bool bLinkToCalculator
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the define has been converted
        /// </summary>
        public bool bConverted
        {
            get;
            set;
        }
    }
}

namespace Common
{
    /// <summary>
    /// Kinds of specification.
    /// </summary>
    public enum SpecificationType
    {
        Specification,
        SystemSpec,
        FLOW,
        UO,
        MS,
        IS,
    }

    /// <summary>
    /// A specification of the source model: a primary property set by an operator from a value
    /// or a reference.
    /// </summary>
    public class Specification
    {
        /// <summary>
        /// Operators between the primary and the reference.
        /// </summary>
        public enum OperatorType
        {
            Default,
            UnaryOperation,
            BinaryOperation,
            AssignmentOperator,
            AddTo,
            DivideBy,
            DivOperator,
            Multiplication,
            Ratio,
            Percentage,
            EQ,
            EQUAL,
            GE,
            GT,
            LE,
            Has,
            Not,
            FUNC,
        }

        /// <summary>
        /// Get or set the specification as written in the source model
        /// </summary>
        public string P2SpecExpression
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the kind of specification
        /// </summary>
        public SpecificationType SpecType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the operator between the primary and the reference
        /// </summary>
        public OperatorType Operator
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the operator's name as written ("DIVIDE", "RATIO", ...)
        /// </summary>
        public string OperatorName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the specified value with its unit
        /// </summary>
        public DoubleValue Value
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the primary object's ID
        /// </summary>
        public string PrimaryID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the primary object's type name ("STREAM", ...)
        /// </summary>
        public string PrimaryName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the primary property ("RATE(WT,KG/H)", "TEMP", ...)
        /// </summary>
        public string PrimaryPropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the primary phase ("V", "L", ...)
        /// </summary>
        public string PrimaryPHASE
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the primary tray number
        /// </summary>
        public int PrimaryTrayNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the first component of the primary range (0: none)
        /// </summary>
        public int PrimaryStartComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the last component of the primary range
        /// </summary>
        public int PrimaryEndComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reference temperature of the primary property ("T(unit)=value")
        /// </summary>
        public string PrimPropRefTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reference object's ID
        /// </summary>
        public string ReferenceID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reference object's type name
        /// </summary>
        public string ReferenceName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reference property
        /// </summary>
        public string ReferencePropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reference phase
        /// </summary>
        public string ReferencePHASE
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reference tray number
        /// </summary>
        public int ReferenceTrayNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the first component of the reference range (0: none)
        /// </summary>
        public int ReferenceStartComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the last component of the reference range
        /// </summary>
        public int ReferenceEndComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the specification is inactive
        /// </summary>
        public bool bInactiveSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the absolute tolerance
        /// </summary>
        public double ATOL
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the relative tolerance
        /// </summary>
        public double RTOL
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the component splitter specification type
        /// </summary>
        public string STCASPECTYPE
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the component splitter specification's first component
        /// </summary>
        public string STCASPECFIRSTCOMP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the component splitter specification's last component
        /// </summary>
        public string STCASPECLASTCOMP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the component splitter specification's value
        /// </summary>
        public string STCASPECVALUE
        {
            get;
            set;
        }
    }
}

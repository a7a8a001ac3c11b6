namespace Common
{
    /// <summary>
    /// A spec of the source model: a property of an object, an operator and a reference, and the value
    /// </summary>
    public class Specification
    {
        /// <summary>
        /// Get or set what the spec is on: a unit operation (UO), a stream (MS), an internal stream (IS), a flow (FLOW), ...
        /// </summary>
        public SpecificationType SpecType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the spec as the source model writes it
        /// </summary>
        public string P2SpecExpression
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the ID of the object the spec is on
        /// </summary>
        public string PrimaryID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the name (keyword) of the object the spec is on
        /// </summary>
        public string PrimaryName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the property the spec is on, with its basis and unit in parentheses
        /// </summary>
        public string PrimaryPropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the phase of the property (V, L, T, ...)
        /// </summary>
        public string PrimaryPHASE
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the first component of the property (0: the whole stream)
        /// </summary>
        public int PrimaryStartComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the last component of the property
        /// </summary>
        public int PrimaryEndComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tray the property is on
        /// </summary>
        public int PrimaryTrayNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the property's reference temperature, as name(unit)=value
        /// </summary>
        public string PrimPropRefTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the operator as the source model writes it (empty: none)
        /// </summary>
        public string OperatorName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the operator between the property and its reference
        /// </summary>
        public Specification.OperatorType Operator
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the ID of the object of the reference
        /// </summary>
        public string ReferenceID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the name (keyword) of the object of the reference
        /// </summary>
        public string ReferenceName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the property of the reference
        /// </summary>
        public string ReferencePropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the phase of the reference property
        /// </summary>
        public string ReferencePHASE
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the first component of the reference (0: the whole stream)
        /// </summary>
        public int ReferenceStartComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the last component of the reference
        /// </summary>
        public int ReferenceEndComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tray of the reference
        /// </summary>
        public int ReferenceTrayNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the spec's value
        /// </summary>
        public DoubleValue Value
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the absolute tolerance (0: none)
        /// </summary>
        public double ATOL
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the relative tolerance (0: none)
        /// </summary>
        public double RTOL
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the spec is inactive
        /// </summary>
        public bool bInactiveSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the spec involves other units
        /// </summary>
        public bool bGlobalSpec
        {
            get;
            set;
        }

        /// <summary>
        /// The operators of a spec.
        /// </summary>
        public enum OperatorType
        {
            Default,
            EQ,
            EQUAL,
            GE,
            GT,
            LE,
            FUNC,
            Has,
            Not,
            Ratio,
            UnaryOperation,
            BinaryOperation,
        }
    }
}

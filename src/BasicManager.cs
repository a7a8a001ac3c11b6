using System.Collections.Generic;
using HYSYSObjects;


namespace HYSYSHelper
{
	/// <summary>
	/// BasicManager is the generic recovery the hysys file basic unit, 
	/// </summary>
	public class BasicManager
	{
		#region Public properties in this class
		/// <summary>
		/// Get or set the component instance
		/// </summary>
		public HYSYSComponent Components
		{
			get;
			set;
		}
		/// <summary>
		///  Get or set the FluidPackage that is Relative to the component
		/// </summary>
		public HYSYSFluidPackages Packages
		{
			get;
			set;
		}
		/// <summary>
		///  Get or Set the Title instance.
		/// </summary>
		public HYSYSTitle Title
		{
			get;
			set;
		}
		/// <summary>
		/// Get or Set the reaction sets object
		/// </summary>
		public IList<HYSYSReactionSet> HYSYSRXSets
		{
			get;
			set;
		}
		#endregion
		#region Constructor function
		/// <summary>
		/// Constructor function ,  initializes a new instance of the BasicManager class
		/// </summary>
		public BasicManager()
		{
			// Only the reaction set list is created; the other properties stay null until set.
			this.HYSYSRXSets = new List<HYSYSReactionSet>();
		}
		#endregion
	}
}

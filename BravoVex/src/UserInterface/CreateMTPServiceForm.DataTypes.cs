/*
 * Holds the plain data records that CreateMTPServiceForm keeps for a service and for its
 * procedures, equipment, process values, parameters and report values, plus two enums for service
 * types and tab pages. Each record is a class of public fields with defaults, so a fresh instance
 * is usable without further setup. Copies come from Clone or CloneWithType, and both use
 * MemberwiseClone. That is a shallow copy: numbers, flags and strings are copied, but a list or
 * dictionary field stays shared, so editing it through a copy also changes the original.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.CodeDom;

using _3S.CoDeSys;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Object;
using _3S.CoDeSys.Core.Application;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.PlcLogicObject;
using _3S.CoDeSys.POUObject;
using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.LanguageModelUtilities;
using _3S.CoDeSys.Utilities;



namespace BravoVex.UserInterface
{
	public partial class CreateMTPServiceForm : Form
	{
		#region MTPServiceData_S

		/// <summary>
		/// Service record with a name, a type string, one flag per state, an inherits list and a
		/// switch for creating states automatically.
		/// </summary>
		public class MTPServiceData_S : ICloneable
		{
			public string m_Name = "";
			public string m_Type = "";
			/// <summary>
			/// State flags all start false, so a new service has no state selected until the caller
			/// sets some.
			/// </summary>
			public bool m_States_Idle = false;
			public bool m_States_Resetting = false;
			public bool m_States_Unholding = false;
			public bool m_States_Holding = false;
			public bool m_States_Held = false;
			public bool m_States_Execute = false;
			public bool m_States_Starting = false;
			public bool m_States_Completing = false;
			public bool m_States_Completed = false;
			public bool m_States_Resuming = false;
			public bool m_States_Paused = false;
			public bool m_States_Pausing = false;
			public bool m_States_Stopped = false;
			public bool m_States_Stopping = false;
			public bool m_States_Aborting = false;
			public bool m_States_Aborted = false;
			/// <summary>
			/// Starts empty; after Clone the copy and the original point to this same list.
			/// </summary>
			public List<string> m_lInherits = new List<string>();
			/// <summary>
			/// Starts true, unlike the state flags above.
			/// </summary>
			public bool m_AutomaticallyCreateStates = true;
			

			#region ICloneable, CloneWithType

			//----------------------------------------------------------------------
			public object Clone()
			{
				// Returns object as ICloneable requires, so callers must cast; CloneWithType
				// avoids that.
				return this.MemberwiseClone();
			}

			//----------------------------------------------------------------------
			public MTPServiceData_S CloneWithType()
			{
				// Same shallow copy as Clone. The cast cannot fail, because MemberwiseClone
				// returns an object of this instance's own runtime type.
				return (MTPServiceData_S) this.MemberwiseClone();
			}

			#endregion ICloneable, CloneWithType
		}

		#endregion MTPServiceData_S

		#region MTPProcedureData_S

		public class MTPProcedureData_S : ICloneable
		{
			/// <summary>
			/// Starts at -1 until the caller assigns an index; the other records below use the same
			/// default.
			/// </summary>
			public int m_Index = -1;
			public string m_Name = "";
			public string m_TagName = "";
			public string m_TagDescription = "";
			/// <summary>
			/// Starts at 1, not 0.
			/// </summary>
			public int m_ProcedureID = 1;
			/// <summary>
			/// Starts true, so a new procedure counts as self-completing unless cleared.
			/// </summary>
			public bool m_IsSelfCompleting = true;
			

			#region ICloneable, CloneWithType

			//----------------------------------------------------------------------
			public object Clone()
			{
				return this.MemberwiseClone();
			}

			//----------------------------------------------------------------------
			public MTPProcedureData_S CloneWithType()
			{
				return (MTPProcedureData_S) this.MemberwiseClone();
			}

			#endregion ICloneable, CloneWithType
		}

		#endregion MTPProcedureData_S

		#region MTPEquipment_S

		public class MTPEquipment_S : ICloneable
		{
			public int m_Index = -1;
			public string m_Name = "";
			public string m_Type = "";
			/// <summary>
			/// Holds procedure IDs as ints and starts empty; a clone shares this list with its
			/// source.
			/// </summary>
			public List<int> m_lProcedureIDs = new List<int>();
			

			#region ICloneable, CloneWithType

			//----------------------------------------------------------------------
			public object Clone()
			{
				return this.MemberwiseClone();
			}

			//----------------------------------------------------------------------
			public MTPEquipment_S CloneWithType()
			{
				return (MTPEquipment_S) this.MemberwiseClone();
			}

			#endregion ICloneable, CloneWithType
		}

		#endregion MTPEquipment_S

		#region MTPProcessValues_In_S

		public class MTPProcessValues_In_S : ICloneable
		{
			public int m_Index = -1;
			public string m_Name = "";
			public string m_Type = "";
			/// <summary>
			/// Same layout as the equipment record; the list is again shared after cloning.
			/// </summary>
			public List<int> m_lProcedureIDs = new List<int>();
			

			#region ICloneable, CloneWithType

			//----------------------------------------------------------------------
			public object Clone()
			{
				return this.MemberwiseClone();
			}

			//----------------------------------------------------------------------
			public MTPProcessValues_In_S CloneWithType()
			{
				return (MTPProcessValues_In_S) this.MemberwiseClone();
			}

			#endregion ICloneable, CloneWithType
		}

		#endregion MTPProcessValues_In_S

		#region MTPProcessValues_Out_S

		public class MTPProcessValues_Out_S : ICloneable
		{
			public int m_Index = -1;
			public string m_Name = "";
			public string m_Type = "";
			/// <summary>
			/// Mirrors the input-value record field for field; only the class differs.
			/// </summary>
			public List<int> m_lProcedureIDs = new List<int>();
			

			#region ICloneable, CloneWithType

			//----------------------------------------------------------------------
			public object Clone()
			{
				return this.MemberwiseClone();
			}

			//----------------------------------------------------------------------
			public MTPProcessValues_Out_S CloneWithType()
			{
				return (MTPProcessValues_Out_S) this.MemberwiseClone();
			}

			#endregion ICloneable, CloneWithType
		}

		#endregion MTPProcessValues_Out_S

		#region MTPConfigParameter_S

		public class MTPConfigParameter_S : ICloneable
		{
			public int m_Index = -1;
			public string m_Name = "";
			public string m_Type = "";
			public string m_TagName = "";
			public string m_TagDescription = "";
			/// <summary>
			/// Built with StringComparer.InvariantCultureIgnoreCase, so keys that differ only in
			/// letter case are treated as the same key. MemberwiseClone does not copy it, so clones
			/// share one dictionary.
			/// </summary>
			public LDictionary<string, string> m_Initialization = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
			

			#region ICloneable, CloneWithType

			//----------------------------------------------------------------------
			public object Clone()
			{
				return this.MemberwiseClone();
			}

			//----------------------------------------------------------------------
			public MTPConfigParameter_S CloneWithType()
			{
				return (MTPConfigParameter_S) this.MemberwiseClone();
			}

			#endregion ICloneable, CloneWithType
		}

		#endregion MTPConfigParameter_S

		#region MTPProcedureParameter_S

		public class MTPProcedureParameter_S : ICloneable
		{
			public int m_Index = -1;
			public string m_Name = "";
			public string m_Type = "";
			public string m_TagName = "";
			public string m_TagDescription = "";
			public List<int> m_lProcedureIDs = new List<int>();
			/// <summary>
			/// Same case-insensitive dictionary as in the config parameter. Both this and the
			/// procedure ID list are shared after a clone.
			/// </summary>
			public LDictionary<string, string> m_Initialization = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
			

			#region ICloneable, CloneWithType

			//----------------------------------------------------------------------
			public object Clone()
			{
				return this.MemberwiseClone();
			}

			//----------------------------------------------------------------------
			public MTPProcedureParameter_S CloneWithType()
			{
				return (MTPProcedureParameter_S) this.MemberwiseClone();
			}

			#endregion ICloneable, CloneWithType
		}

		#endregion MTPProcedureParameter_S

		#region MTPReportValue_S

		public class MTPReportValue_S : ICloneable
		{
			public int m_Index = -1;
			public string m_Name = "";
			public string m_Type = "";
			public string m_TagName = "";
			public string m_TagDescription = "";
			public List<int> m_lProcedureIDs = new List<int>();
			/// <summary>
			/// Same fields and sharing as the procedure parameter record.
			/// </summary>
			public LDictionary<string, string> m_Initialization = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
			

			#region ICloneable, CloneWithType

			//----------------------------------------------------------------------
			public object Clone()
			{
				return this.MemberwiseClone();
			}

			//----------------------------------------------------------------------
			public MTPReportValue_S CloneWithType()
			{
				return (MTPReportValue_S) this.MemberwiseClone();
			}

			#endregion ICloneable, CloneWithType
		}

		#endregion MTPReportValue_S


		//######################################################################
		enum ServiceTypes_E
		{
			/// <summary>
			/// Explicit values keep each member's number fixed even if members are reordered or
			/// added.
			/// </summary>
			ServiceControl = 0,
			SimpleContinuousServiceControl = 1,
			SimpleSelfCompletingServiceControl = 2
		}

		//######################################################################
		enum TabControl_Tabs_E
		{
			/// <summary>
			/// Values run from 0 to 8 without gaps; each member's number is set explicitly rather
			/// than taken from its position.
			/// </summary>
			General = 0,
			States = 1,
			Procedures = 2,
			Equipment = 3,
			ProcessValues_In = 4,
			ProcessValues_Out = 5,
			ConfigParameter = 6,
			ProcedureParameter = 7,
			ReportValue = 8
		}
	}
}

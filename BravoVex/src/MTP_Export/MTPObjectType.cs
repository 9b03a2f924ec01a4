/*
 * Enumerates the kinds of object placed in a visualisation, stored in one byte. Values 0 to 59 run
 * consecutively, while SC_Fb sits apart at 255, the largest value a byte allows, so new kinds can
 * be added after 59 without meeting it.
 */
namespace BravoVex.MTP_Export
{
	/// <summary>
	/// Helper to declare the type of the object in the Visualisation
	/// </summary>
	enum MTPObjectType : byte
	{
		/// <summary>
		/// Reserved sc_fb object
		/// </summary>
		SC_Fb = 255,
		/// <summary>
		/// None is 0, so it is what a default-initialized MTPObjectType field or array element
		/// holds.
		/// </summary>
		None = 0,
		VS_Image = 1,
		VS_MeasurementNozzle = 2,
		VS_ConductionNozzle = 3,
		VS_LogicalNozzle = 4,
		/// <summary>
		/// Each line kind has an H member numbered one below its V member, e.g. VS_MeasurementLineH
		/// is 5 and VS_MeasurementLineV is 6.
		/// </summary>
		VS_MeasurementLineH = 5,
		VS_MeasurementLineV = 6,
		VS_ConductionLineH = 7,
		VS_ConductionLineV = 8,
		VS_LogicalLineH = 9,
		VS_LogicalLineV = 10,
		VS_Bargraph_ProgressH = 11,
		VS_Bargraph_ProgressHs = 12,
		VS_Icon_Interlock = 13,
		VS_Icon_Opmode = 14,
		VS_Icon_Permissive = 15,
		VS_Icon_Status = 16,
		VS_Alarming = 17,
		VS_Helper_SpaceH = 18,
		VS_Helper_SpaceV = 19,
		VS_Value_Primary_Digital = 20,
		VS_Tag_Name_Dynamic = 21,
		VS_Value_Label_Dynamic = 22,
		VS_Value_Label_StaticPv = 23,
		VS_Value_Number_DynamicFloat = 24,
		VS_Value_Number_DynamicInt = 25,
		VS_Value_Unit_Dynamic = 26,
		VS_Analog_Input = 27,
		VS_Analog_Operator = 28,
		VS_Digital_Input = 29,
		VS_Digital_Operator = 30,
		VS_Binary_Input = 31,
		VS_Binary_Operator = 32,
		VS_Binary_Output = 33,
		VS_String_Input = 34,
		VS_Control = 35,
		VS_Valve_Bistable = 36,
		VS_Valve_Control = 37,
		VS_Drive_Bistable = 38,
		VS_Drive_Analog = 39,
		VS_Analog_Output_DigitalH = 40,
		VS_Totalizer = 41,
		VS_Valve_Control_StaticH = 42,
		VS_Fan = 43,
		VS_Filter = 44,
		VS_Hand_Armature = 45,
		VS_Head_Exchanger = 46,
		VS_Interlock = 47,
		VS_Pump = 48,
		VS_SinkH = 49,
		VS_SourceH = 50,
		VS_Strainer = 51,
		VS_Vessel = 52,
		VS_Service = 53,
		VS_Static = 54,
		VS_Other = 55,
		VS_Unknown = 56,
		VS_ProcessValueIn = 57,
		VS_Stirrer = 58,
		/// <summary>
		/// VS_Compressor at 59 is the highest consecutive value; the next member added would take
		/// 60.
		/// </summary>
		VS_Compressor = 59
	}
}

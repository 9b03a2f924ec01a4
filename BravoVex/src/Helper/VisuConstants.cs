/*
 * Gives names to visual element identifier strings as const fields of an abstract class, so they
 * are used through the type name. Existing comments split the fields into groups by kind. Within a
 * group, the names usually differ by a numeric or letter suffix, while the values differ by a
 * single lowercase prefix letter (h, v, d, l, r or u) or by an inserted "Mon". The number in a
 * name does not always mean the same value ending from one group to the next. Because the fields
 * are const, each value is compiled into every caller, so a changed value only takes effect once
 * the callers are rebuilt.
 */
namespace BravoVex.Helper
{
    /// <summary>
    /// This class contains all constants which are using in the export functionality
    /// </summary>
    public abstract class VisuConstants
    {
        // generic item 
        public const string VISU_IMAGE = "Image";
        /// <summary>
        /// VISU_IMAGE, VISU_FRAME and VISU_LINE are plain capitalised words with no prefix letter.
        /// </summary>
        public const string VISU_FRAME = "Frame";
        public const string VISU_LINE = "Line";
        /// <summary>
        /// The second optional frame value is the first one with "Custom" appended, so a StartsWith
        /// test on ZALLEVIA_FRAME_OPTIONAL would also match ZALLEVIA_FRAME_OPTIONAL_2.
        /// </summary>
        public const string ZALLEVIA_FRAME_OPTIONAL = "ZalleviaPAToolkit";
        public const string ZALLEVIA_FRAME_OPTIONAL_2 = "ZalleviaPAToolkitCustom";

        // analog view symbol
        public const string ZALLEVIA_ANALOG_VIEW_H0 = "hAnaViewValue";
        /// <summary>
        /// In this group H0, H1 and H2 end in Value, Default and Bargraph. V2 is the same as H2
        /// except that its first letter is v instead of h.
        /// </summary>
        public const string ZALLEVIA_ANALOG_VIEW_H1 = "hAnaViewDefault";
        public const string ZALLEVIA_ANALOG_VIEW_H2 = "hAnaViewBargraph";
        public const string ZALLEVIA_ANALOG_VIEW_V2 = "vAnaViewBargraph";

        // analog mon symbol
        public const string ZALLEVIA_ANALOG_MON_H0 = "hAnaMonValue";
        /// <summary>
        /// Each monitor value is the matching view value with "View" replaced by "Mon", for example
        /// hAnaViewValue becomes hAnaMonValue.
        /// </summary>
        public const string ZALLEVIA_ANALOG_MON_H1 = "hAnaMonDefault";
        public const string ZALLEVIA_ANALOG_MON_H2 = "hAnaMonBargraph";
        public const string ZALLEVIA_ANALOG_MON_V2 = "vAnaMonBargraph";

        // analog man symbol
        public const string ZALLEVIA_ANALOG_MAN_VALUE = "hAnaManValue";
        /// <summary>
        /// ZALLEVIA_ANALOG_MAN_INT_OPER is the only value in the manual group with no lowercase
        /// prefix letter.
        /// </summary>
        public const string ZALLEVIA_ANALOG_MAN_INT_VALUE = "hAnaManIntValue";
        public const string ZALLEVIA_ANALOG_MAN_INT_OPER = "AnaManIntOper";

        // digital view symbol
        public const string ZALLEVIA_DIGITAL_VIEW_H0 = "hDIntViewValue";
        /// <summary>
        /// The suffixes here follow the analog view group, with "Ana" replaced by "DInt".
        /// </summary>
        public const string ZALLEVIA_DIGITAL_VIEW_H1 = "hDIntViewDefault";
        public const string ZALLEVIA_DIGITAL_VIEW_H2 = "hDIntViewBargraph";
        public const string ZALLEVIA_DIGITAL_VIEW_V2 = "vDIntViewBargraph";

        // digital mon symbol
        public const string ZALLEVIA_DIGITAL_MON_H0 = "hDIntMonValue";
        /// <summary>
        /// As in the analog case, these are the digital view values with "View" replaced by "Mon".
        /// </summary>
        public const string ZALLEVIA_DIGITAL_MON_H1 = "hDIntMonDefault";
        public const string ZALLEVIA_DIGITAL_MON_H2 = "hDIntMonBargraph";
        public const string ZALLEVIA_DIGITAL_MON_V2 = "vDIntMonBargraph";

        // digital man symbol
        public const string ZALLEVIA_DIGITAL_MAN_VALUE = "hDIntManValue";
        /// <summary>
        /// The digital manual group has only the Value and IntValue forms. It has no counterpart to
        /// the analog operator value.
        /// </summary>
        public const string ZALLEVIA_DIGITAL_MAN_INT_VALUE = "hDIntManIntValue";

        // binary view symbol
        public const string ZALLEVIA_BINARY_VIEW = "hBinViewValue";

        // binary mon symbol
        public const string ZALLEVIA_BINARY_MON = "hBinMonValue";

        // binary man symbol
        public const string ZALLEVIA_BINARY_MAN_VALUE = "hBinManValue";
        /// <summary>
        /// The binary manual values follow the digital manual pattern, with "DInt" replaced by
        /// "Bin".
        /// </summary>
        public const string ZALLEVIA_BINARY_MAN_INT_VALUE = "hBinManIntValue";

        // view string symbol
        public const string ZALLEVIA_STR_VIEW_VALUE = "hStringViewValue";

        // PID control symbol
        public const string ZALLEVIA_PID_CONTROL = "hPIDCtrlDefault";

        // control valve symbol
        public const string ZALLEVIA_BISTABLE_VALVE_H = "hBinVlvValue";
        /// <summary>
        /// The H and V values differ only in their first letter.
        /// </summary>
        public const string ZALLEVIA_BISTABLE_VALVE_V = "vBinVlvValue";
        /// <summary>
        /// Each W value starts with four letters made of two two-letter parts taken from d, l, r
        /// and u. Each odd-numbered W value is paired with the next even one, which has the two
        /// parts swapped, for example dl+dr for W001 and dr+dl for W002.
        /// </summary>
        public const string ZALLEVIA_BISTABLE_VALVE_W001 = "dldrThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_W002 = "drdlThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_W003 = "ldluThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_W004 = "luldThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_W005 = "rdruThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_W006 = "rurdThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_W007 = "ulurThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_W008 = "urulThreeWayVlvValue";

        /// <summary>
        /// The monitor values insert "Mon" before BinVlv or ThreeWayVlv and keep the same W
        /// numbering, so MON_W005 is rdruMonThreeWayVlvValue, matching W005.
        /// </summary>
        public const string ZALLEVIA_BISTABLE_VALVE_MON_H = "hMonBinVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_MON_V = "vMonBinVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_MON_W001 = "dldrMonThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_MON_W002 = "drdlMonThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_MON_W003 = "ldluMonThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_MON_W004 = "luldMonThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_MON_W005 = "rdruMonThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_MON_W006 = "rurdMonThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_MON_W007 = "ulurMonThreeWayVlvValue";
        public const string ZALLEVIA_BISTABLE_VALVE_MON_W008 = "urulMonThreeWayVlvValue";

        // analog valve symbol
        public const string ZALLEVIA_ANALOG_VALVE_H1 = "hAnaVlvBargraph";
        public const string ZALLEVIA_ANALOG_VALVE_H2 = "hAnaVlvValue";

        public const string ZALLEVIA_ANALOG_VALVE_V1 = "vAnaVlvBargraph";
        public const string ZALLEVIA_ANALOG_VALVE_V2 = "vAnaVlvValue";

        /// <summary>
        /// In the valve monitor values, "Mon" comes straight after the prefix letter, while in the
        /// analog view and monitor groups it replaces "View".
        /// </summary>
        public const string ZALLEVIA_ANALOG_VALVE_MON_H1 = "hMonAnaVlvBargraph";
        public const string ZALLEVIA_ANALOG_VALVE_MON_H2 = "hMonAnaVlvValue";

        public const string ZALLEVIA_ANALOG_VALVE_MON_V1 = "vMonAnaVlvBargraph";
        public const string ZALLEVIA_ANALOG_VALVE_MON_V2 = "vMonAnaVlvValue";

        // bistable drive symbol
        public const string ZALLEVIA_BISTABLE_DRIVE_01 = "hBinDrvMotorValue";
        public const string ZALLEVIA_BISTABLE_DRIVE_02 = "dBinDrvPumpValue";
        public const string ZALLEVIA_BISTABLE_DRIVE_03 = "lBinDrvPumpValue";
        public const string ZALLEVIA_BISTABLE_DRIVE_04 = "rBinDrvPumpValue";
        public const string ZALLEVIA_BISTABLE_DRIVE_05 = "uBinDrvPumpValue";

        // bistable drive symbol
        public const string ZALLEVIA_BISTABLE_DRIVE_MON_01 = "hMonBinDrvMotorValue";
        public const string ZALLEVIA_BISTABLE_DRIVE_MON_02 = "dMonBinDrvPumpValue";
        public const string ZALLEVIA_BISTABLE_DRIVE_MON_03 = "lMonBinDrvPumpValue";
        public const string ZALLEVIA_BISTABLE_DRIVE_MON_04 = "rMonBinDrvPumpValue";
        public const string ZALLEVIA_BISTABLE_DRIVE_MON_05 = "uMonBinDrvPumpValue";

        // analog drive symbol
        public const string ZALLEVIA_ANALOG_DRIVE_01 = "hAnaDrvMotorValue";
        public const string ZALLEVIA_ANALOG_DRIVE_02 = "dAnaDrvPumpValue";
        public const string ZALLEVIA_ANALOG_DRIVE_03 = "lAnaDrvPumpValue";
        public const string ZALLEVIA_ANALOG_DRIVE_04 = "rAnaDrvPumpValue";
        public const string ZALLEVIA_ANALOG_DRIVE_05 = "uAnaDrvPumpValue";

        // analog drive symbol
        public const string ZALLEVIA_ANALOG_DRIVE_MON_01 = "hMonAnaDrvMotorValue";
        public const string ZALLEVIA_ANALOG_DRIVE_MON_02 = "dMonAnaDrvPumpValue";
        public const string ZALLEVIA_ANALOG_DRIVE_MON_03 = "lMonAnaDrvPumpValue";
        public const string ZALLEVIA_ANALOG_DRIVE_MON_04 = "rMonAnaDrvPumpValue";
        public const string ZALLEVIA_ANALOG_DRIVE_MON_05 = "uMonAnaDrvPumpValue";

        // interlock conection point symbol
        public const string ZALLEVIA_INTERLOCK_4 = "hLockView4Default";
        public const string ZALLEVIA_INTERLOCK_8 = "hLockView8Default";
        public const string ZALLEVIA_INTERLOCK_16 = "hLockView16Default";

        // totalizer symbol
        public const string ZALLEVIA_TOTALIZER = "hTotalizerValue";
        /// <summary>
        /// The totalizer monitor value inserts "Mon" after the h prefix, like the valve and drive
        /// monitor values.
        /// </summary>
        public const string ZALLEVIA_TOTALIZER_MON = "hMonTotalizerValue";

        // multi_purpose_analog/digital gripper symbol, new for V2.0
        public const string _NEW_ZALLEVIA_MPA_1 = "hDrvCtrlDefault";
        /// <summary>
        /// MPA_2 and MPA_3 both use the v prefix and differ only in their ending, Default or
        /// Linear.
        /// </summary>
        public const string _NEW_ZALLEVIA_MPA_2 = "vDrvCtrlDefault";
        public const string _NEW_ZALLEVIA_MPA_3 = "vDrvCtrlLinear";

        // Service symbol, new for V2.0
        public const string _NEW_ZALLEVIA_SERVICE_MAIN = "ServicesMain";
        /// <summary>
        /// This service value has the h prefix, while ServicesMain above has none.
        /// </summary>
        public const string _NEW_ZALLEVIA_SERVICE_DEFAILT_ = "hServiceDefault";

        // compressor symbol
        public const string ZALLEVIA_COMPRESSOR_1 = "dCompressor";
        /// <summary>
        /// The compressor values use only the d, l, r and u prefixes and have no h form.
        /// </summary>
        public const string ZALLEVIA_COMPRESSOR_2 = "lCompressor";
        public const string ZALLEVIA_COMPRESSOR_3 = "rCompressor";
        public const string ZALLEVIA_COMPRESSOR_4 = "uCompressor";

        // fan symbol
        public const string ZALLEVIA_FAN_1 = "hFan";
        /// <summary>
        /// FAN_1 to FAN_5 are Fan with the prefixes h, d, l, r and u, and FAN_6 to FAN_10 apply the
        /// same prefixes in the same order to AxialFan.
        /// </summary>
        public const string ZALLEVIA_FAN_2 = "dFan";
        public const string ZALLEVIA_FAN_3 = "lFan";
        public const string ZALLEVIA_FAN_4 = "rFan";
        public const string ZALLEVIA_FAN_5 = "uFan";
        public const string ZALLEVIA_FAN_6 = "hAxialFan";
        public const string ZALLEVIA_FAN_7 = "dAxialFan";
        public const string ZALLEVIA_FAN_8 = "lAxialFan";
        public const string ZALLEVIA_FAN_9 = "rAxialFan";
        public const string ZALLEVIA_FAN_10 = "uAxialFan";

        // stirrer symbol
        public const string ZALLEVIA_STIRRER = "hStirrer";

        // source symbol
        public const string ZALLEVIA_SOURCE = "hSource";
        /// <summary>
        /// The left and right source values append "Left" or "Right" to hSource.
        /// </summary>
        public const string ZALLEVIA_SOURCE_LEFT = "hSourceLeft";
        public const string ZALLEVIA_SOURCE_RIGHT = "hSourceRight";

        // sink symbol
        public const string ZALLEVIA_SINK = "hSink";
        /// <summary>
        /// The sink values follow the source layout, appending "Left" or "Right" to hSink.
        /// </summary>
        public const string ZALLEVIA_SINK_LEFT = "hSinkLeft";
        public const string ZALLEVIA_SINK_RIGHT = "hSinkRight";

        // vessel symbol
        public const string ZALLEVIA_VESSEL_H = "hVesselRound";
        /// <summary>
        /// Apart from H and V, the vessel numbering runs 1, 3, 4, 5. VESSEL_5 is VESSEL_4 with
        /// "Stirrer" appended.
        /// </summary>
        public const string ZALLEVIA_VESSEL_V = "vVesselRound";
        public const string ZALLEVIA_VESSEL_1 = "vVesselStirrer";
        public const string ZALLEVIA_VESSEL_3 = "vVesselAngular";
        public const string ZALLEVIA_VESSEL_4 = "vVesselJacket";
        public const string ZALLEVIA_VESSEL_5 = "vVesselJacketStirrer";

        // filter symbol
        public const string ZALLEVIA_FILTER = "hFilter";

        // heat exchanger symbol
        public const string ZALLEVIA_HEAT_EXCHANGER = "hHeatExchanger";

        // strainer symobol
        public const string ZALLEVIA_STRAINER = "hStrainer";

        // manual valve symbol
        public const string ZALLEVIA_VALVE_H3 = "hManVlv";
        /// <summary>
        /// The manual valve values add "Man" before "Vlv". Their suffixes H3 and V4 follow H1 and
        /// V2, which are used by the valve group below.
        /// </summary>
        public const string ZALLEVIA_VALVE_V4 = "vManVlv";

        // valve Symbol
        public const string ZALLEVIA_VALVE_H1 = "hVlv";
        /// <summary>
        /// The two valve values differ only in their h or v prefix letter.
        /// </summary>
        public const string ZALLEVIA_VALVE_V2 = "vVlv";

        // nozzle symbol
        public const string ZALLEVIA_NOZZLE_CONDUCTION = "ConductionNozzle";
        /// <summary>
        /// The three nozzle kinds Conduction, Logical and Measurement are the same three words used
        /// by the line and transparent nozzle groups.
        /// </summary>
        public const string ZALLEVIA_NOZZLE_LOGICAL = "LogicalNozzle";
        public const string ZALLEVIA_NOZZLE_MEASUREMENT = "MeasurementNozzle";

        // lines symbol
        public const string ZALLEVIA_LINE_CONDUCTION_H = "hConductionLine";
        /// <summary>
        /// Each line kind has an h value and a v value, made from the prefix letter, the kind and
        /// "Line".
        /// </summary>
        public const string ZALLEVIA_LINE_CONDUCTION_V = "vConductionLine";
        public const string ZALLEVIA_LINE_LOGICAL_H = "hLogicalLine";
        public const string ZALLEVIA_LINE_LOGICAL_V = "vLogicalLine";
        public const string ZALLEVIA_LINE_MEASUREMENT_H = "hMeasurementLine";
        public const string ZALLEVIA_LINE_MEASUREMENT_V = "vMeasurementLine";

        // arrow symbol
        public const string ZALLEVIA_ARROW_1 = "dArrow";
        /// <summary>
        /// The arrow values use the prefixes d, l, r and u, in the same order as the compressor
        /// group.
        /// </summary>
        public const string ZALLEVIA_ARROW_2 = "lArrow";
        public const string ZALLEVIA_ARROW_3 = "rArrow";
        public const string ZALLEVIA_ARROW_4 = "uArrow";

        // intersection symbol
        public const string ZALLEVIA_INTERSECTION_H = "hIntersection";
        /// <summary>
        /// The intersection values differ only in their h or v prefix letter.
        /// </summary>
        public const string ZALLEVIA_INTERSECTION_V = "vIntersection";

        // dynamic elements (text)
        public const string ZALLEVIA_VALUE_TEXT = "dValueText";
        /// <summary>
        /// dValueText_12px is dValueText with a "_12px" suffix.
        /// </summary>
        public const string ZALLEVIA_VALUE_TEXT_12 = "dValueText_12px";
        public const string ZALLEVIA_VALUE_STRING = "dynValueString";
        /// <summary>
        /// RightalignedValueUnit is a separate value from ValueUnit below, not a prefixed form of
        /// it.
        /// </summary>
        public const string ZALLEVIA_VALUE_UNIT_RA = "RightalignedValueUnit";
        public const string ZALLEVIA_VALUE_SERVICE_STATE = "ServiceState";
        // dynamic elements (text), new for V2.0
        public const string _NEW_ZALLEVIA_STRING_TAGNAME_ = "StringTagname";
        /// <summary>
        /// Tagname and ValueLabel have no prefix, while their counterparts marked new for V2.0 put
        /// "String" in front, as in StringTagname and StringValueLabel.
        /// </summary>
        public const string ZALLEVIA_TAG_NAME_DYNAMIC = "Tagname";
        public const string ZALLEVIA_VALUE_LABEL_DYNAMIC = "ValueLabel";
        public const string _NEW_ZALLEVIA_STRING_VALUE_LABEL_ = "StringValueLabel";
        public const string _NEW_ZALLEVIA_STRING_DESCRIPTION_LABEL_ = "StringDescriptionLabel";
        public const string _NEW_ZALLEVIA_STRING_WQC_LABEL_ = "StringWQCLabel";
        public const string _NEW_ZALLEVIA_STRING_STATE_LABEL_SEMIBOLD_ = "StringStateLabelSemibold";
        public const string _NEW_ZALLEVIA_STRING_SERVICE_STATE_LABEL_ = "StringServiceStateLabel";
        /// <summary>
        /// StringServiceStep and StringServiceState differ only in their last word.
        /// </summary>
        public const string _NEW_ZALLEVIA_STRING_SERVICE_STEP_ = "StringServiceStep";
        public const string _NEW_ZALLEVIA_STRING_SERVICE_STATE_ = "StringServiceState";
        /// <summary>
        /// ValueUnit has no prefix letter and is not the same value as RightalignedValueUnit.
        /// </summary>
        public const string ZALLEVIA_VALUE_UNIT_DYNAMIC = "ValueUnit";
        public const string ZALLEVIA_ALARM_ICON = "AlarmIcon";
        public const string ZALLEVIA_ROTATION_ICON = "RotationIcon";
        public const string ZALLEVIA_STATUS_ICON = "StatusIconBar";
        // dynamic elements (text), new for V2.0
        public const string _NEW_ZALLEVIA_HELP_ICON_ = "HelpIcon";
        /// <summary>
        /// Like the other icon values in this section, these end in "Icon".
        /// </summary>
        public const string _NEW_ZALLEVIA_OP_MODE_ICON_ = "OpModeIcon";
        public const string _NEW_ZALLEVIA_SIMULATION_ICON_ = "SimulationIcon";

        // corridor symbol
        public const string ZALLEVIA_CORRIDOR_H = "hSingleCorridor";
        /// <summary>
        /// The corridor values differ only in their h or v prefix letter.
        /// </summary>
        public const string ZALLEVIA_CORRIDOR_V = "vSingleCorridor";

        // double progressbar symbol
        public const string ZALLEVIA_DOUBLE_PROGRESSBAR = "hDoubleProgressbar";

        // new nozzle symbol
        public const string ZALLEVIA_NOZZLE_CONDUCTION_TRANSPARENT = "ConductionNozzleTransparent";
        /// <summary>
        /// Each transparent value is one of the nozzle values above with "Transparent" appended.
        /// </summary>
        public const string ZALLEVIA_NOZZLE_LOGICAL_TRANSPARENT = "LogicalNozzleTransparent";
        public const string ZALLEVIA_NOZZLE_MEASUREMENT_TRANSPARENT = "MeasurementNozzleTransparent";

        // variables which can also have a function block as value
        public const string _NEW_ZALLEVIA_FLOAT_NUMBER_VALUE_ = "FloatNumberValue";

        // NEW FOR V2.0
        public const string _NEW_ZALLEVIA_LICENSE_DEFAULT_ = "hLicenseDefault";
        /// <summary>
        /// These two values use underscores, as do the icon and misc values below, unlike the
        /// camel-case values earlier in the class.
        /// </summary>
        public const string _NEW_ZALLEVIA_DRIVE_SYMBOL_LIN_V_ = "Drive_Symbol_LinV";
        public const string _NEW_ZALLEVIA_DRIVE_SYMBOL_BAL_H_ = "Drive_Symbol_BallH";
        // ICON SYMBOLS
        public const string ZALLEVIA_ICON_INTERLOCK = "Interlock_Icon";
        /// <summary>
        /// The icon values end in "_Icon" with an underscore, unlike AlarmIcon and the other icon
        /// values above.
        /// </summary>
        public const string ZALLEVIA_ICON_OPMODE = "OperationMode_Icon";
        public const string ZALLEVIA_ICON_PERMESSIVE = "Permissive_Icon";
        // misc. symbols
        public const string ZALLEVIA_HELPER_SPACE_HORIZONTAL = "HelperSpacerHorizontal";
        /// <summary>
        /// The horizontal and vertical spacer values share the prefix HelperSpacer.
        /// </summary>
        public const string ZALLEVIA_HELPER_SPACEVERTICAL = "HelperSpacerVertikal";
        /// <summary>
        /// PrimaryValue_digital and the ValueLabel and ValueNumber entries below mix camel case
        /// with underscore-separated parts.
        /// </summary>
        public const string ZALLEVIA_VALUE_PRIMARY_DIGITAL = "PrimaryValue_digital";
        public const string ZALLEVIA_VALUE_LABEL_STATIC_PV = "ValueLabel_static_PV";
        public const string ZALLEVIA_VALUE_NUMBER_DYNAMIC_FLOAT = "ValueNumber_float_dynamic";
        public const string ZALLEVIA_VALUE_NUMBER_DYNAMIC_INT = "ValueNumber_int_dynamic";
        /// <summary>
        /// Control_Valve_Horizontal, HandArmature and Pump have no prefix letter.
        /// </summary>
        public const string ZALLEVIA_VALVE_CONTROL = "Control_Valve_Horizontal";
        public const string ZALLEVIA_HAND_ARMATURE = "HandArmature";
        public const string ZALLEVIA_PUMP = "Pump";

        // NEW FOR V3.0 SUPPORT OF AUTOMATION ML EXPORT
        // AML INTERFACES
        public const string ZALLEVIA_ATTRIBUTE = "attribute";

    }
}

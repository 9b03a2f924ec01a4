/*
 * Holds static lookup tables and small helper types for the ObjectHelper class. The first table
 * maps unit names to numeric codes kept as strings, and a second, two-entry table does the same
 * for the channel mode names "Op" and "Aut". Both tables look up keys ignoring case. Two reporter
 * classes implement the CODESYS PLCopenXML export and import callback interfaces. The export
 * reporter drops everything it is given. The import reporter remembers the GUID of the last object
 * it heard about, never asks to abort, and settles every conflict by replacing the existing
 * object. A part of POU_VariableDeclaration_S adds a flag field, two shallow clone methods and an
 * Equals override.
 */
using System;
using _3S.CoDeSys.Utilities;

namespace BravoVex.Helper
{
    internal partial class ObjectHelper
    {
    
        /// <summary>
        /// Maps a unit name to its code string, for example "Kelvin" to "1000" and "DegreeCelsius"
        /// to "1001". The dictionary is built with StringComparer.InvariantCultureIgnoreCase, so
        /// "kelvin" or "KELVIN" also returns "1000". A new key that differs from an existing one
        /// only in letter case would count as a duplicate. Values are strings, so a caller that
        /// needs a number must parse them. The codes are not always one more than the entry before:
        /// 1237 is not used, the list jumps from 1520 to 1551, 1565 is not used, and the last three
        /// entries jump to 1997, 1998 and 1999. Do not work out a code from an entry's position in
        /// the list. The field is static and not readonly, so every user in the assembly shares
        /// this one instance, and any of them can change or replace it.
        /// </summary>
        internal static LDictionary<string, string> dPA_Toolkit_Enum_UnitSettings = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
        {
            { "Kelvin", "1000" },
            { "DegreeCelsius", "1001" },
            { "DegreeFahrenheit", "1002" },
            { "DegreeRankine", "1003" },
            { "Radian", "1004" },
            { "Degree", "1005" },
            { "Minute", "1006" },
            { "Second", "1007" },
            { "Gon", "1008" },
            { "Revolution", "1009" },
            { "Meter", "1010" },
            { "Kilometer", "1011" },
            { "Centimeter", "1012" },
            { "Millimeter", "1013" },
            { "Micrometer", "1014" },
            { "Nanometer", "1015" },
            { "Picometer", "1016" },
            { "Angstrom", "1017" },
            { "Foot", "1018" },
            { "InchInternational", "1019" },
            { "Yard", "1020" },
            { "Mile", "1021" },
            { "NauticalMile", "1022" },
            { "SquareMeter", "1023" },
            { "SquareKilometer", "1024" },
            { "SquareCentimeter", "1025" },
            { "SquareDecimeter", "1026" },
            { "SquareMillimeter", "1027" },
            { "Are", "1028" },
            { "Hectare", "1029" },
            { "SquareInch", "1030" },
            { "SquareFeet", "1031" },
            { "SquareYard", "1032" },
            { "SquareMile", "1033" },
            { "CubicMeter", "1034" },
            { "CubicDecimeter", "1035" },
            { "CubicCentimeter", "1036" },
            { "CubicMillimeter", "1037" },
            { "Liter", "1038" },
            { "Centiliter", "1039" },
            { "Milliliter", "1040" },
            { "Hectoliter", "1041" },
            { "CubicInch", "1042" },
            { "CubicFoot", "1043" },
            { "CubicYard", "1044" },
            { "CubicMile", "1045" },
            { "PintUSLiquid", "1046" },
            { "QuartUSLiquid", "1047" },
            { "GallonUS", "1048" },
            { "GallonImperial", "1049" },
            { "BushelUSDry", "1050" },
            { "BarrelUSPetroleum", "1051" },
            { "BarrelUSLiquid", "1052" },
            { "StandardCubicFoot", "1053" },
            { "SecondTime", "1054" },
            { "Kilosecond", "1055" },
            { "Millisecond", "1056" },
            { "Microsecond", "1057" },
            { "MinuteTime", "1058" },
            { "Hour", "1059" },
            { "Day", "1060" },
            { "MeterPerSecond", "1061" },
            { "MillimeterPerSecond", "1062" },
            { "MeterPerHour", "1063" },
            { "KilometerPerHour", "1064" },
            { "NauticalMilePerHour", "1065" },
            { "InchPerSecond", "1066" },
            { "FootPerSecond", "1067" },
            { "YardPerSecond", "1068" },
            { "InchPerMinute", "1069" },
            { "FootPerMinute", "1070" },
            { "YardPerMinute", "1071" },
            { "InchPerHour", "1072" },
            { "FootPerHour", "1073" },
            { "YardPerHour", "1074" },
            { "MilePerHour", "1075" },
            { "MeterPerSecondSquared", "1076" },
            { "Hertz", "1077" },
            { "Terahertz", "1078" },
            { "Gigahertz", "1079" },
            { "Megahertz", "1080" },
            { "Kilohertz", "1081" },
            { "PerSecond", "1082" },
            { "PerMinute", "1083" },
            { "RevolutionPerSecond", "1084" },
            { "RevolutionPerMinute", "1085" },
            { "RadianPerSecond", "1086" },
            { "PerSecondSquared", "1087" },
            { "Kilogram", "1088" },
            { "Gram", "1089" },
            { "Milligram", "1090" },
            { "Megagram", "1091" },
            { "MetricTon", "1092" },
            { "OunceAvoirdupois", "1093" },
            { "PoundAvoirdupois", "1094" },
            { "ShortTon", "1095" },
            { "LongTon", "1096" },
            { "KilogramPerCubicMeter", "1097" },
            { "MegagramPerCubicMeter", "1098" },
            { "KilogramPerCubicDecimeter", "1099" },
            { "GramPerCubicCentimeter", "1100" },
            { "GramPerCubicMeter", "1101" },
            { "MetricTonPerCubicMeter", "1102" },
            { "KilogramPerLiter", "1103" },
            { "GramPerMilliliter", "1104" },
            { "GramPerLiter", "1105" },
            { "PoundPerCubicInch", "1106" },
            { "PoundPerCubicFoot", "1107" },
            { "PoundPerGallonUS", "1108" },
            { "ShortTonPerCubicYard", "1109" },
            { "DegreeTwaddell", "1110" },
            { "DegreeBaumeHeavy", "1111" },
            { "DegreeBaumeLight", "1112" },
            { "DegreeAPI", "1113" },
            { "SpecificGravityUnits", "1114" },
            { "KilogramPerMeter", "1115" },
            { "MilligramPerMeter", "1116" },
            { "Tex", "1117" },
            { "KilogramSquareMeter", "1118" },
            { "KilogramMeterPerSecond", "1119" },
            { "Newton", "1120" },
            { "Meganewton", "1121" },
            { "Kilonewton", "1122" },
            { "Millinewton", "1123" },
            { "Micronewton", "1124" },
            { "KilogramSquareMeterPerSecond", "1125" },
            { "NewtonMeter", "1126" },
            { "MeganewtonMeter", "1127" },
            { "KilonewtonMeter", "1128" },
            { "MillinewtonMeter", "1129" },
            { "Pascal", "1130" },
            { "Gigapascal", "1131" },
            { "Megapascal", "1132" },
            { "Kilopascal", "1133" },
            { "Millipascal", "1134" },
            { "Micropascal", "1135" },
            { "Hectopascal", "1136" },
            { "Bar", "1137" },
            { "Millibar", "1138" },
            { "Torr", "1139" },
            { "Atmosphere", "1140" },
            { "Psi", "1141" },
            { "Psia", "1142" },
            { "Psig", "1143" },
            { "GramForcePerSquareCentimeter", "1144" },
            { "KilogramForcePerSquareCentimeter", "1145" },
            { "InchOfWater", "1146" },
            { "InchOfWaterAt4C", "1147" },
            { "InchOfWaterAt68F", "1148" },
            { "MillimeterOfWater", "1149" },
            { "MillimeterOfWaterAt4C", "1150" },
            { "MillimeterOfWaterAt68F", "1151" },
            { "FootOfWater", "1152" },
            { "FootOfWaterAt4C", "1153" },
            { "FootOfWaterAt68F", "1154" },
            { "InchOfMercury", "1155" },
            { "InchOfMercuryAt0C", "1156" },
            { "MillimeterOfMercury", "1157" },
            { "MillimeterOfMercuryAt0C", "1158" },
            { "PascalSecond", "1159" },
            { "SquareMeterPerSecond", "1160" },
            { "Poise", "1161" },
            { "Centipoise", "1162" },
            { "Stokes", "1163" },
            { "Centistokes", "1164" },
            { "NewtonPerMeter", "1165" },
            { "MillinewtonPerMeter", "1166" },
            { "Joule", "1167" },
            { "Exajoules", "1168" },
            { "Petajoules", "1169" },
            { "Terajoules", "1170" },
            { "Gigajoules", "1171" },
            { "Megajoules", "1172" },
            { "Kilojoules", "1173" },
            { "Millijoules", "1174" },
            { "WattHour", "1175" },
            { "TerawattHour", "1176" },
            { "GigawattHour", "1177" },
            { "MegawattHour", "1178" },
            { "KilowattHour", "1179" },
            { "CalorieThermochemical", "1180" },
            { "KilocalorieThermochemical", "1181" },
            { "MegacalorieThermochemical", "1182" },
            { "BritishThermalUnit", "1183" },
            { "Dekatherm", "1184" },
            { "FootPoundForce", "1185" },
            { "Watt", "1186" },
            { "Terawatt", "1187" },
            { "Gigawatt", "1188" },
            { "Megawatt", "1189" },
            { "Kilowatt", "1190" },
            { "Milliwatt", "1191" },
            { "Microwatt", "1192" },
            { "Nanowatt", "1193" },
            { "Picowatt", "1194" },
            { "MegacaloriePerHour", "1195" },
            { "MegajoulePerHour", "1196" },
            { "BritishThermalUnitPerHour", "1197" },
            { "HorsepowerElectric", "1198" },
            { "WattPerMeterKelvin", "1199" },
            { "WattPerSquareMeterKelvin", "1200" },
            { "SquareMeterKelvinPerWatt", "1201" },
            { "JoulePerKelvin", "1202" },
            { "KilojoulePerKelvin", "1203" },
            { "JoulePerKilogramKelvin", "1204" },
            { "KilojoulePerKilogramKelvin", "1205" },
            { "JoulePerKilogram", "1206" },
            { "MegajoulePerKilogram", "1207" },
            { "KilojoulePerKilogram", "1208" },
            { "Ampere", "1209" },
            { "Kiloampere", "1210" },
            { "Milliampere", "1211" },
            { "Microampere", "1212" },
            { "Nanoampere", "1213" },
            { "Picoampere", "1214" },
            { "Coulomb", "1215" },
            { "Megacoulomb", "1216" },
            { "Kilocoulomb", "1217" },
            { "Microcoulomb", "1218" },
            { "Nanocoulomb", "1219" },
            { "Picocoulomb", "1220" },
            { "AmpereHour", "1221" },
            { "CoulombPerCubicMeter", "1222" },
            { "CoulombPerCubicMillimeter", "1223" },
            { "CoulombPerCubicCentimeter", "1224" },
            { "KilocoulombPerCubicMeter", "1225" },
            { "MillicoulombPerCubicMeter", "1226" },
            { "MicrocoulombPerCubicMeter", "1227" },
            { "CoulombPerSquareMeter", "1228" },
            { "CoulombPerSquareMillimeter", "1229" },
            { "CoulombPerSquareCentimeter", "1230" },
            { "KilocoulombPerSquareMeter", "1231" },
            { "MillicoulombPerSquareMeter", "1232" },
            { "MicrocoulombPerSquareMeter", "1233" },
            { "VoltPerMeter", "1234" },
            { "MegavoltPerMeter", "1235" },
            { "KilovoltPerMeter", "1236" },
            { "MillivoltPerMeter", "1238" },
            { "MicrovoltPerMeter", "1239" },
            { "Volt", "1240" },
            { "Megavolt", "1241" },
            { "Kilovolt", "1242" },
            { "Millivolt", "1243" },
            { "Microvolt", "1244" },
            { "Farad", "1245" },
            { "Millifarad", "1246" },
            { "Microfarad", "1247" },
            { "Nanofarad", "1248" },
            { "Picofarad", "1249" },
            { "FaradPerMeter", "1250" },
            { "MicrofaradPerMeter", "1251" },
            { "NanofaradPerMeter", "1252" },
            { "PicofaradPerMeter", "1253" },
            { "CoulombMeter", "1254" },
            { "AmperePerSquareMeter", "1255" },
            { "MegaamperePerSquareMeter", "1256" },
            { "AmperePerSquareCentimeter", "1257" },
            { "KiloamperePerSquareMeter", "1258" },
            { "AmperePerMeter", "1259" },
            { "KiloamperePerMeter", "1260" },
            { "AmperePerCentimeter", "1261" },
            { "Tesla", "1262" },
            { "Millitesla", "1263" },
            { "Microtesla", "1264" },
            { "Nanotesla", "1265" },
            { "Weber", "1266" },
            { "Milliweber", "1267" },
            { "WeberPerMeter", "1268" },
            { "KiloweberPerMeter", "1269" },
            { "Henry", "1270" },
            { "Millihenry", "1271" },
            { "Microhenry", "1272" },
            { "Nanohenry", "1273" },
            { "Picohenry", "1274" },
            { "HenryPerMeter", "1275" },
            { "MicrohenryPerMeter", "1276" },
            { "NanohenryPerMeter", "1277" },
            { "AmpereSquareMeter", "1278" },
            { "NewtonSquareMeterPerAmpere", "1279" },
            { "WeberMeter", "1280" },
            { "Ohm", "1281" },
            { "Gigaohm", "1282" },
            { "Megohm", "1283" },
            { "Kilohm", "1284" },
            { "Milliohm", "1285" },
            { "Microohm", "1286" },
            { "Siemens", "1287" },
            { "Kilosiemens", "1288" },
            { "Millisiemens", "1289" },
            { "Microsiemens", "1290" },
            { "OhmMeter", "1291" },
            { "GigaohmMeter", "1292" },
            { "MegohmMeter", "1293" },
            { "KilohmMeter", "1294" },
            { "OhmCentimeter", "1295" },
            { "MilliohmMeter", "1296" },
            { "MicroohmMeter", "1297" },
            { "NanoohmMeter", "1298" },
            { "SiemensPerMeter", "1299" },
            { "MegasiemensPerMeter", "1300" },
            { "KilosiemensPerMeter", "1301" },
            { "MillisiemensPerCentimeter", "1302" },
            { "MicrosiemensPerMillimeter", "1303" },
            { "PerHenry", "1304" },
            { "Steradian", "1305" },
            { "WattPerSteradian", "1306" },
            { "WattPerSteradianSquareMeter", "1307" },
            { "WattPerSqMeter", "1308" },
            { "Lumen", "1309" },
            { "LumenSecond", "1310" },
            { "LumenHour", "1311" },
            { "LumenPerSquareMeter", "1312" },
            { "LumenPerWatt", "1313" },
            { "Lux", "1314" },
            { "LuxSecond", "1315" },
            { "Candela", "1316" },
            { "CandelaPerSquareMeter", "1317" },
            { "GramPerSecond", "1318" },
            { "GramPerMinute", "1319" },
            { "GramPerHour", "1320" },
            { "GramPerDay", "1321" },
            { "KilogramPerSecond", "1322" },
            { "KilogramPerMinute", "1323" },
            { "KilogramPerHour", "1324" },
            { "KilogramPerDay", "1325" },
            { "MetricTonPerSecond", "1326" },
            { "MetricTonPerMinute", "1327" },
            { "MetricTonPerHour", "1328" },
            { "MetricTonPerDay", "1329" },
            { "PoundPerSecond", "1330" },
            { "PoundPerMinute", "1331" },
            { "PoundPerHour", "1332" },
            { "PoundPerDay", "1333" },
            { "ShortTonPerSecond", "1334" },
            { "ShortTonPerMinute", "1335" },
            { "ShortTonPerHour", "1336" },
            { "ShortTonPerDay", "1337" },
            { "LongTonPerSecond", "1338" },
            { "LongTonPerMinute", "1339" },
            { "LongTonPerHour", "1340" },
            { "LongTonPerDay", "1341" },
            { "Percent", "1342" },
            { "PercentSolidPerWeight", "1343" },
            { "PercentSolidPerVolume", "1344" },
            { "PercentSteamQuality", "1345" },
            { "DegreePlato", "1346" },
            { "CubicMeterPerSecond", "1347" },
            { "CubicMeterPerMinute", "1348" },
            { "CubicMeterPerHour", "1349" },
            { "CubicMeterPerDay", "1350" },
            { "LiterPerSecond", "1351" },
            { "LiterPerMinute", "1352" },
            { "LiterPerHour", "1353" },
            { "LiterPerDay", "1354" },
            { "MegaliterPerDay", "1355" },
            { "CubicFootPerSecond", "1356" },
            { "CubicFootPerMinute", "1357" },
            { "CubicFootPerHour", "1358" },
            { "CubicFootPerDay", "1359" },
            { "StandardCubicFootPerMinute", "1360" },
            { "StandardCubicFootPerHour", "1361" },
            { "GallonUSPerSecond", "1362" },
            { "GallonUSPerMinute", "1363" },
            { "GallonUSPerHour", "1364" },
            { "GallonUSPerDay", "1365" },
            { "MegagallonUSPerDay", "1366" },
            { "GallonImperialPerSecond", "1367" },
            { "GallonImperialPerMinute", "1368" },
            { "GallonImperialPerHour", "1369" },
            { "GallonImperialPerDay", "1370" },
            { "BarrelPerSecond", "1371" },
            { "BarrelPerMinute", "1372" },
            { "BarrelPerHour", "1373" },
            { "BarrelPerDay", "1374" },
            { "WattPerSquareMeter", "1375" },
            { "MilliwattPerSquareMeter", "1376" },
            { "MicrowattPerSquareMeter", "1377" },
            { "PicowattPerSquareMeter", "1378" },
            { "PascalSecondPerCubicMeter", "1379" },
            { "NewtonSecondPerMeter", "1380" },
            { "PascalSecondPerMeter", "1381" },
            { "Bel", "1382" },
            { "Decibel", "1383" },
            { "Mole", "1384" },
            { "Kilomole", "1385" },
            { "MillMole", "1386" },
            { "Micromole", "1387" },
            { "KilogramPerMole", "1388" },
            { "GramPerMole", "1389" },
            { "CubicMeterPerMole", "1390" },
            { "CubicDecimeterPerMole", "1391" },
            { "CubicCentimeterPerMole", "1392" },
            { "LiterPerMole", "1393" },
            { "JoulePerMole", "1394" },
            { "KilojoulePerMole", "1395" },
            { "JoulePerMoleKelvin", "1396" },
            { "MolePerCubicMeter", "1397" },
            { "MolePerCubicDecimeter", "1398" },
            { "MolePerLiter", "1399" },
            { "MolePerKilogram", "1400" },
            { "MillimolePerKilogram", "1401" },
            { "Becquerel", "1402" },
            { "Megabecquerel", "1403" },
            { "Kilobecquerel", "1404" },
            { "BecquerelPerKilogram", "1405" },
            { "KilobecquerelPerKilogram", "1406" },
            { "MegabecquerelPerKilogram", "1407" },
            { "Gray", "1408" },
            { "Milligray", "1409" },
            { "Rad", "1410" },
            { "Sievert", "1411" },
            { "Millisievert", "1412" },
            { "Rem", "1413" },
            { "CoulombPerKilogram", "1414" },
            { "MillicoulombPerKilogram", "1415" },
            { "Roentgen", "1416" },
            { "OnePerJM3", "1417" },
            { "EVM3", "1418" },
            { "CubicMeterPerCoulomb", "1419" },
            { "VoltPerKelvin", "1420" },
            { "MillivoltPerKelvin", "1421" },
            { "PH", "1422" },
            { "PartsPerMillion", "1423" },
            { "PartsPerBillion", "1424" },
            { "PartsPerThousand", "1425" },
            { "DegreeBrix", "1426" },
            { "DegreeBalling", "1427" },
            { "ProofPerVolume", "1428" },
            { "ProofPerMass", "1429" },
            { "PoundPerGallonImperial", "1430" },
            { "KilocaloriePerSecond", "1431" },
            { "KilocaloriePerMinute", "1432" },
            { "KilocaloriePerHour", "1433" },
            { "KilocaloriePerDay", "1434" },
            { "MegacaloriePerSecond", "1435" },
            { "MegacaloriePerMinute", "1436" },
            { "MegacaloriePerDay", "1437" },
            { "KilojoulePerSecond", "1438" },
            { "KilojoulePerMinute", "1439" },
            { "KilojoulePerHour", "1440" },
            { "KilojoulePerDay", "1441" },
            { "MegajoulePerSecond", "1442" },
            { "MegajoulePerMinute", "1443" },
            { "MegajoulePerDay", "1444" },
            { "BritishThermalUnitPerSecond", "1445" },
            { "BritishThermalUnitPerMinute", "1446" },
            { "BritishThermalUnitPerDay", "1447" },
            { "MicrogallonUSPerSecond", "1448" },
            { "MilligallonUSPerSecond", "1449" },
            { "KilogallonUSPerSecond", "1450" },
            { "MegagallonUSPerSecond", "1451" },
            { "MicrogallonUSPerMinute", "1452" },
            { "MilligallonUSPerMinute", "1453" },
            { "KilogallonUSPerMinute", "1454" },
            { "MegagallonUSPerMinute", "1455" },
            { "MicrogallonUSPerHour", "1456" },
            { "MilligallonUSPerHour", "1457" },
            { "KilogallonUSPerHour", "1458" },
            { "MegagallonUSPerHour", "1459" },
            { "MicrogallonUSPerDay", "1460" },
            { "MilligallonUSPerDay", "1461" },
            { "KilogallonUSPerDay", "1462" },
            { "MicrogallonImperialPerSecond", "1463" },
            { "MilligallonImperialPerSecond", "1464" },
            { "KilogallonImperialPerSecond", "1465" },
            { "MegagallonImperialPerSecond", "1466" },
            { "MicrogallonImperialPerMinute", "1467" },
            { "MilligallonImperialPerMinute", "1468" },
            { "KilogallonImperialPerMinute", "1469" },
            { "MegagallonImperialPerMinute", "1470" },
            { "MicrogallonImperialPerHour", "1471" },
            { "MilligallonImperialPerHour", "1472" },
            { "KilogallonImperialPerHour", "1473" },
            { "MegagallonImperialPerHour", "1474" },
            { "MicrogallonImperialPerDay", "1475" },
            { "MilligallonImperialPerDay", "1476" },
            { "KilogallonImperialPerDay", "1477" },
            { "MegagallonImperialPerDay", "1478" },
            { "MicrobarrelPerSecond", "1479" },
            { "MillibarrelPerSecond", "1480" },
            { "KilobarrelPerSecond", "1481" },
            { "MegabarrelPerSecond", "1482" },
            { "MicrobarrelPerMinute", "1483" },
            { "MillibarrelPerMinute", "1484" },
            { "KilobarrelPerMinute", "1485" },
            { "MegabarrelPerMinute", "1486" },
            { "MicrobarrelPerHour", "1487" },
            { "MillibarrelPerHour", "1488" },
            { "KilobarrelPerHour", "1489" },
            { "MegabarrelPerHour", "1490" },
            { "MicrobarrelPerDay", "1491" },
            { "MillibarrelPerDay", "1492" },
            { "KilobarrelPerDay", "1493" },
            { "MegabarrelPerDay", "1494" },
            { "CubicMicrometerPerSecond", "1495" },
            { "CubicMillimeterPerSecond", "1496" },
            { "CubicKilometerPerSecond", "1497" },
            { "CubicMegameterPerSecond", "1498" },
            { "CubicMicrometerPerMinute", "1499" },
            { "CubicMillimeterPerMinute", "1500" },
            { "CubicKilometerPerMinute", "1501" },
            { "CubicMegameterPerMinute", "1502" },
            { "CubicMicrometerPerHour", "1503" },
            { "CubicMillimeterPerHour", "1504" },
            { "CubicKilometerPerHour", "1505" },
            { "CubicMegameterPerHour", "1506" },
            { "CubicMicrometerPerDay", "1507" },
            { "CubicMillimeterPerDay", "1508" },
            { "CubicKilometerPerDay", "1509" },
            { "CubicMegameterPerDay", "1510" },
            { "CubicCentimeterPerSecond", "1511" },
            { "CubicCentimeterPerMinute", "1512" },
            { "CubicCentimeterPerHour", "1513" },
            { "CubicCentimeterPerDay", "1514" },
            { "KilocaloriePerKilogram", "1515" },
            { "BritishThermalUnitPerPound", "1516" },
            { "Kiloliter", "1517" },
            { "KiloliterPerMinute", "1518" },
            { "KiloliterPerHour", "1519" },
            { "KiloliterPerDay", "1520" },
            { "SiemensPerCentimeter", "1551" },
            { "MicrosiemensPerCentimeter", "1552" },
            { "MillisiemensPerMeter", "1553" },
            { "MicrosiemensPerMeter", "1554" },
            { "MegohmCentimeter", "1555" },
            { "KilohmCentimeter", "1556" },
            { "Gewichtsprozent", "1557" },
            { "MilligramPerLiter", "1558" },
            { "MicrogramPerLiter", "1559" },
            { "PercentSae", "1560" },
            { "Vpm", "1561" },
            { "VolumePercent", "1562" },
            { "MilliliterPerMinute", "1563" },
            { "MilligramPerCubicDecimeter", "1564" },
            { "MilligramPerCubicMeter", "1566" },
            { "CaratJewel", "1567" },
            { "PoundTroyOrApothecary", "1568" },
            { "OunceTroyOrApothecary", "1569" },
            { "OunceUSFluid", "1570" },
            { "CubicCm", "1571" },
            { "AcreFoot", "1572" },
            { "NormalCubicMeter", "1573" },
            { "NormalLiter", "1574" },
            { "StandardCubicMeter", "1575" },
            { "StandardLiter", "1576" },
            { "MilliliterPerSecond", "1577" },
            { "MilliliterPerHour", "1578" },
            { "MilliliterPerDay", "1579" },
            { "AcreFootPerSecond", "1580" },
            { "AcreFootPerMinute", "1581" },
            { "AcreFootPerHour", "1582" },
            { "AcreFootPerDay", "1583" },
            { "OunceUSFluidPerSecond", "1584" },
            { "OunceUSFluidPerMinute", "1585" },
            { "OunceUSFluidPerHour", "1586" },
            { "OunceUSFluidPerDay", "1587" },
            { "NormalCubicMeterPerSecond", "1588" },
            { "NormalCubicMeterPerMinute", "1589" },
            { "NormalCubicMeterPerHour", "1590" },
            { "NormalCubicMeterPerDay", "1591" },
            { "NormalLiterPerSecond", "1592" },
            { "NormalLiterPerMinute", "1593" },
            { "NormalLiterPerHour", "1594" },
            { "NormalLiterPerDay", "1595" },
            { "StandardCubicMeterPerSecond", "1596" },
            { "StandardCubicMeterPerMinute", "1597" },
            { "StandardCubicMeterPerHour", "1598" },
            { "StandardCubicMeterPerDay", "1599" },
            { "StandardLiterPerSecond", "1600" },
            { "StandardLiterPerMinute", "1601" },
            { "StandardLiterPerHour", "1602" },
            { "StandardLiterPerDay", "1603" },
            { "StandardCubicFootPerSecond", "1604" },
            { "StandardCubicFootPerDay", "1605" },
            { "OuncePerSecond", "1606" },
            { "OuncePerMinute", "1607" },
            { "OuncePerHour", "1608" },
            { "OuncePerDay", "1609" },
            { "PascalAbsolute", "1610" },
            { "PascalGauge", "1611" },
            { "GigapascalAbsolute", "1612" },
            { "GigapascalGauge", "1613" },
            { "MegapascalAbsolute", "1614" },
            { "MegapascalGauge", "1615" },
            { "KilopascalAbsolute", "1616" },
            { "KilopascalGauge", "1617" },
            { "MillipascalAbsolute", "1618" },
            { "MillipascalGauge", "1619" },
            { "MicropascalAbsolute", "1620" },
            { "MicropascalGauge", "1621" },
            { "HectopascalAbsolute", "1622" },
            { "HectopascalGauge", "1623" },
            { "GramForcePerSquareCentimeterAbsolute", "1624" },
            { "GramForcePerSquareCentimeterGauge", "1625" },
            { "KilogramForcePerSquareCentimeterAbsolute", "1626" },
            { "KilogramForcePerSquareCentimeterGauge", "1627" },
            { "StandardDensityAt4C", "1628" },
            { "StandardDensityAt15C", "1629" },
            { "StandardDensityAt20C", "1630" },
            { "MetricHorsepower", "1631" },
            { "PartsPerTrillion", "1632" },
            { "HectoliterPerSecond", "1633" },
            { "HectoliterPerMinute", "1634" },
            { "HectoliterPerHour", "1635" },
            { "HectoliterPerDay", "1636" },
            { "BarrelUSLiquidPerSecond", "1637" },
            { "BarrelUSLiquidPerMinute", "1638" },
            { "BarrelUSLiquidPerHour", "1639" },
            { "BarrelUSLiquidPerDay", "1640" },
            { "BarrelUSFederal", "1641" },
            { "BarrelUSFederalPerSecond", "1642" },
            { "BarrelUSFederalPerMinute", "1643" },
            { "BarrelUSFederalPerHour", "1644" },
            { "BarrelUSFederalPerDay", "1645" },
            { "VoltAmpereReactive", "1646" },
            { "KilovoltAmpereReactive", "1647" },
            { "MegavoltAmpereReactive", "1648" },
            { "VoltAmpereReactiveHour", "1649" },
            { "KilovoltAmpereReactiveHour", "1650" },
            { "MegavoltAmpereReactiveHour", "1651" },
            { "VoltAmpere", "1652" },
            { "KilovoltAmpere", "1653" },
            { "MegavoltAmpere", "1654" },
            { "VoltAmpereHour", "1655" },
            { "KilovoltAmpereHour", "1656" },
            { "MegavoltAmpereHour", "1657" },
            { "GForce", "1658" },
            { "MilliGForce", "1659" },
            { "MicroGForce", "1660" },
            { "None", "1997" },
            { "Unknown", "1998" },
            { "Special", "1999" }
        };

        /// <summary>
        /// Maps the two channel mode names to code strings: "Op" to "0" and "Aut" to "1". The same
        /// case-insensitive comparer is used here, so "op" also returns "0". Like the unit table,
        /// this is one shared, writable static instance. A caller needs its own handling for any
        /// other name, because only these two keys exist.
        /// </summary>
        internal static LDictionary<string, string> dPA_Toolkit_Enum_ChannelAutOp = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
        {
            { "Op", "0" },
            { "Aut", "1" }
        };


 


        /// <summary>
        /// Export callback object for the CODESYS PLCopenXML interface. It keeps no state, and both
        /// report methods have empty bodies. Any error or warning the exporter passes in, together
        /// with its project handle and object GUID, is dropped. Nothing on this object lets a
        /// caller find out afterwards whether the export reported problems. To see those messages,
        /// the bodies must store or forward them.
        /// </summary>
        public class PLCopenXMLExportReporter : _3S.CoDeSys.PLCopenXML.IPLCopenXMLExportReporter
        {

            #region Constructor

            /// <summary>
            /// Does nothing beyond building the object. The class has no fields, so one instance
            /// can be reused for any number of exports without being reset.
            /// </summary>
            public PLCopenXMLExportReporter()
            {
            }

            #endregion
            #region Interface IPLCopenXMLExportReporter

            /// <summary>
            /// Report an error that happend while exporting XML
            /// </summary>
            /// <param name="stMessage">The error message.</param>
            public void ReportError(int nProjectHandle, Guid objectGuid, string stMessage)
            {
            }

            /// <summary>
            /// Report a warning that happend while exporting XML
            /// </summary>
            /// <param name="stMessage">The warning message.</param>
            public void ReportWarning(int nProjectHandle, Guid objectGuid, string stMessage)
            {
            }


            #endregion
        }

        public class PLCopenXMLImportReporter : _3S.CoDeSys.PLCopenXML.IPLCopenXMLImportReporter
        {
            #region Constructor
            /// <summary>
            /// Does nothing beyond building the object. LastGuid starts as Guid.Empty through its
            /// property initializer. After an import, Guid.Empty still means that none of
            /// ReportAdded, ReportReplaced or ResolveConflict was called on this instance.
            /// </summary>
            public PLCopenXMLImportReporter()
            {
            }
            #endregion

            #region Properties

            /// <summary>
            /// Gets or sets the last GUID used for an import.
            /// </summary>
            /// <value>The last GUID.</value>
            public Guid LastGuid { get; set; } = Guid.Empty;

            #endregion

            #region Interface IPLCopenXMLImportReporter

            /// <summary>
            /// Gets a value indicating if importing should be stopped.
            /// </summary>
            /// <value>The aborting.</value>
            public bool Aborting => false;

            /// <summary>
            /// Called for a newly added object.
            /// </summary>
            /// <param name="objectGuid">The object GUID.</param>
            /// <param name="nProjectHandle">The n project handle.</param>
            public void ReportAdded(int nProjectHandle, Guid objectGuid)
            {
                // Remembers the newly added object's GUID. Each call overwrites the previous
                // value. When an import adds several objects, LastGuid ends up holding only the
                // last one reported. The project handle is not stored.
                LastGuid = objectGuid;
            }

            /// <summary>
            /// Called for reporting an error.
            /// </summary>
            /// <param name="stMessage">The error message.</param>
            public void ReportError(string stMessage)
            {
            }

            /// <summary>
            /// Called for a object that is overwritten.
            /// </summary>
            /// <param name="objectGuid">The object GUID.</param>
            /// <param name="nProjectHandle">The n project handle.</param>
            public void ReportReplaced(int nProjectHandle, Guid objectGuid)
            {
                // A replaced object updates LastGuid in the same way as an added one. After an
                // import, a caller therefore cannot tell from LastGuid alone whether the object
                // was created or overwritten.
                LastGuid = objectGuid;
            }

            /// <summary>
            /// Called for a object that will be ignored.
            /// </summary>
            /// <param name="stObjectName">Name of the object.</param>
            public void ReportSkipped(string stObjectName)
            {
            }

            /// <summary>
            /// Called on reporting a warning.
            /// </summary>
            /// <param name="stMessage">The warning message.</param>
            public void ReportWarning(string stMessage)
            {
            }

            /// <summary>
            /// Called if an object with the same GUID alreay exists. User must decide if object
            /// should be overwritten or ignored.
            /// </summary>
            /// <param name="objectGuid">The object GUID.</param>
            /// <param name="nProjectHandle">The n project handle.</param>
            public _3S.CoDeSys.PLCopenXML.ConflictResolve ResolveConflict(int nProjectHandle, Guid objectGuid)
            {
                // Records the GUID of the object in conflict before answering. If ReportReplaced
                // is later called for the same object, LastGuid keeps the same value. LastGuid is
                // never cleared. When an instance is reused, a later import that adds, replaces
                // and conflicts with nothing leaves the previous import's GUID in place.
                // ReportSkipped, ReportError and ReportWarning do not touch LastGuid. An object
                // skipped by name leaves whatever value was there before.
                LastGuid = objectGuid;
                // Every conflict is answered with replace, whatever the object or handle. An
                // object with the same GUID is always overwritten, and the user is never asked.
                // Aborting always returns false, so this reporter never stops an import part way
                // through.
                return _3S.CoDeSys.PLCopenXML.ConflictResolve.ConflictResolve_Replace;
            }
            #endregion
        }

        public partial class POU_VariableDeclaration_S : ICloneable, IEquatable<POU_VariableDeclaration_S>
        {
            /// <summary>
            /// A public flag field on the variable declaration, default false. Both Clone and
            /// CloneWithType use MemberwiseClone, so a copy always carries the same value as its
            /// source. Setting it on the copy afterwards does not affect the original.
            /// </summary>
            public bool m_InGVL;

            /// <summary>
            /// Returns a shallow copy typed as object, as ICloneable requires. Callers must cast
            /// the result.
            /// </summary>
            public object Clone()
            {
                // MemberwiseClone creates a new instance of the same runtime type and copies every
                // field bit for bit. Value-type fields such as m_InGVL become independent.
                // Reference-type fields still point to the same objects as in the source, so
                // changing such an object through the copy also changes it for the original.
                return MemberwiseClone();
            }

            /// <summary>
            /// Does the same shallow copy as Clone, but returns it already typed as
            /// POU_VariableDeclaration_S, so callers need no cast. Reference fields are still
            /// shared between the copy and the source.
            /// </summary>
            public POU_VariableDeclaration_S CloneWithType()
            {
                // The cast cannot fail. MemberwiseClone returns an object of this instance's
                // runtime type, which is POU_VariableDeclaration_S or a type derived from it.
                POU_VariableDeclaration_S result = (POU_VariableDeclaration_S)MemberwiseClone();

                // The copy is returned without further changes. Fields are not deep-copied or
                // reset at this point, so the result matches the source field for field.
                return result;
            }


            /// <summary>
            /// Overrides object.Equals so that collections and general-purpose code calling the
            /// untyped overload use the same comparison as
            /// IEquatable&lt;POU_VariableDeclaration_S&gt;.
            /// </summary>
            public override bool Equals(object obj)
            {
                // The as cast turns an argument of another type, or null, into a null
                // POU_VariableDeclaration_S. For example, Equals("x") and Equals(null) both reach
                // the typed Equals with null. That typed overload alone decides the result for
                // every input.
                return Equals(obj as POU_VariableDeclaration_S);
            }
      
        }
    }

}

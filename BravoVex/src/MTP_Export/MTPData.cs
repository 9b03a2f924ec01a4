using System;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Utilities;
using System.Linq;


namespace BravoVex.MTP_Export
{

    /// <summary>
    /// Strukur die die Detailinformationen der ausgelesenen MTP-Visu-Instanz aufnimmt.
    /// </summary>
    public class MTPData
    {
        /// <summary>
        /// Collects the result of reading one visualization. The two dictionaries are copied into
        /// this instance's own dictionaries rather than kept as references.
        /// </summary>
        internal MTPData(IMetaObject visu, LList<AbstractVisualMTPObject> objs, MTPFreeNozzle[] nozzles, string[] logs, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict, LDictionary<string, AbstractVisualMTPObject> _dInstanceName2MTPObject, bool _CanBeExported = true)
        {
            this.Visu = visu;
            this.VisuObjects = objs;
            // Visu must not be null, because the name is read from it here.
            this.Name = this.Visu.Name;            

            this.Nozzles = nozzles;
            Logs = logs;


            // AddRange is called on the arguments without a null check, so both dictionaries must
            // be supplied.
            this._mtpObjectsDict.AddRange(mtpObjectsDict);
            this._dInstanceName2MTPObject.AddRange(_dInstanceName2MTPObject);

            // Liste mit Text in ObjektNamen der nicht beaotet oder übersprungen werden
            if (objs != null)
            {
                LList<string> _used_elements = new LList<string>();
                LList<string> _skipped_elements = new LList<string>();

                // Every object is sorted into exactly one list by type. Instance names of None,
                // VS_Other and VS_Unknown objects go to SkippedElements.
                foreach (AbstractVisualMTPObject vmtp_obj in objs)
                {
                    if (_skipped_types.Contains(vmtp_obj.ObjectType))
                    {
                        _skipped_elements.Add(vmtp_obj.InstanceName);
                    }
                    else
                    {
                        _used_elements.Add(vmtp_obj.InstanceName);
                    }
                }

                // When objs is null, the lists stay null rather than becoming empty arrays.
                this.UsedElements = _used_elements.ToArray();                
                this.SkippedElements = _skipped_elements.ToArray();
            }

            
            // Defaults to true. Callers pass false when known errors should block export while the
            // data is still kept.
            CanBeExported = _CanBeExported;
        }


        /// <summary>
        /// Not filled by this constructor.
        /// </summary>
        private LList<VisualMTPNozzle> _free_nozzles = new LList<VisualMTPNozzle>();
        private LList<VisualMTPFunctionBlock[]> _free_multiple = new LList<VisualMTPFunctionBlock[]>();


        /// <summary>
        /// CoDeSys Visuinstanz-Handle
        /// </summary>
        internal IMetaObject Visu { get; private set; }

        /// <summary>
        /// Liste mit der ausgelesenen MTP-Objekt-Instanzen in der Visu (Strukture wurden erzeugt)
        /// </summary>
        internal LList<AbstractVisualMTPObject> VisuObjects;

        /// <summary>
        /// Indicator ob die Visu im aktuellen Kontext exporteirt werden soll. ( Im Exportform wird durch uncheck -&gt; Export Visu = false )
        /// </summary>
        internal bool Selected { get; set; }      

        /// <summary>
        /// Name der Visu-Instanz im Projekt
        /// </summary>
        internal string Name { get; private set; }

        /// <summary>
        /// Liste der freien Düsen
        /// </summary>
        internal MTPFreeNozzle[] Nozzles { get; private set; }

        /// <summary>
        /// logs über den verarbeitungsprozess (falsche Visu etc) 
        /// </summary>
        internal string[] Logs;

        /// <summary>
        /// Error-Rückgabe falls die Verarbeitung nicht Erfolgreich ist
        /// </summary>
        internal string Error;




        /// <summary>
        /// DIctionary aller Visu-Objekte dei in einer Visu verwendet werden
        /// </summary>
        internal LDictionary<ushort, AbstractVisualMTPObject> _mtpObjectsDict = new LDictionary<ushort, AbstractVisualMTPObject>();

        /// <summary>
        /// DIctionary aller Visu-Objekte Visu-ObjektNamen
        /// </summary>
        internal LDictionary<string, AbstractVisualMTPObject> _dInstanceName2MTPObject = new LDictionary<string, AbstractVisualMTPObject>();

        /// <summary>
        /// Liste mit Text in ObjektNamen der verwendet werden
        /// </summary>
        internal string[] UsedElements { get; private set; }

        /// <summary>
        /// Liste mit Text in ObjektNamen der Übersprungen werden, striptB etc
        /// </summary>
        internal string[] SkippedElements { get; private set; }

        /// <summary>
        /// Indicator ob ein MTP-File für die ausgelesene Datei erzeugt werden kann, falls erkennbare Fehler existieren sind diese im undgergund vorhanden
        /// </summary>
        internal bool CanBeExported { get; set; } = true;


        /// <summary>
        /// strutruren die nicht verwendet oder dodch auch berücksichtigt werden können
        /// </summary>
        private static MTPObjectType[] _skipped_types = new MTPObjectType[]
        {
            MTPObjectType.None,
            MTPObjectType.VS_Other,
            MTPObjectType.VS_Unknown
           
        };

    }
}

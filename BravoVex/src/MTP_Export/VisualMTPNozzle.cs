/*
 * Represents a connection point of a visual MTP object and writes its HMI data. The object type
 * picks the AML base class path and which connector interface class is written. Each instance
 * draws a unique connection point ID at construction, and that ID maps to the GUID of its
 * Connector element. Logical lines create these nozzles as their start and end ports and refer to
 * the same connectorId when they write InternalLinks.
 */
using _3S.CoDeSys.Utilities;
using System;
using System.Xml.Linq;
using BravoVex.Helper;
using BravoVex.MTPManager;
using BravoVex.Properties;

namespace BravoVex.MTP_Export
{
    /// <summary>
    /// Mtp anchor point of a mtp connection line
    /// </summary>
    internal class VisualMTPNozzle : AbstractVisualMTPObject, ICloneable
    {
        /// <summary>
        /// The shallow copy does not run the constructor or property initializers, so the clone
        /// keeps the same connectorId, and thus the same Connector GUID, as the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// The initializer runs for each new instance before the constructor body and draws a fresh
        /// ID from UUIDManager. The property is get-only, so the ID cannot change afterwards.
        /// </summary>
        public int connectorId { get; } = UUIDManager.Instance.GenerateUniqueConnectionPointId();

        public VisualMTPNozzle(MTPObjectType mtpObjectType, int nObjectId, int x, int y, int width, int height, string stName, string stInstanceName) : base(mtpObjectType, nObjectId, x, y, width, height, stName, stInstanceName)
        {
            // Any type other than measurement nozzle or logical nozzle is treated as a plain
            // nozzle.
            if (mtpObjectType == MTPObjectType.VS_MeasurementNozzle)
            {
                _stRefBaseSystemUnitPathObjectSpecific = "PortObject/MeasurementPoint";
            }
            else if (mtpObjectType == MTPObjectType.VS_LogicalNozzle)
            {
                _stRefBaseSystemUnitPathObjectSpecific = "PortObject/LogicalPort";
            }
            else
            {
                _stRefBaseSystemUnitPathObjectSpecific = "PortObject/Nozzle";
            }
            _bDumpCoordinates = false;
        }

        protected override void AddObjectDataForHMIList(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            // The same type test picks the HMI writer. Measurement points and logical ports write
            // identical data and end with an InformationFlowConnector, while all other nozzles get
            // a MassFlowConnector.
            if (_mtpObjectType == MTPObjectType.VS_MeasurementNozzle)
            {
                AddMeasurementPointDataForHMIList(xel);
            }
            else if (_mtpObjectType == MTPObjectType.VS_LogicalNozzle)
            {
                AddLogicalPortDataForHMIList(xel);
            }
            else
            {
                AddNozzleDataForHMIList(xel);
            }
        }

        private void AddNozzleDataForHMIList(XElement xel)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            // X and Y are the centre of the rectangle; for example, X=40 and Width=10 give 45. Odd
            // sizes round down, so Width=5 adds 2.
            AmlHelper.AddIntegerElement(xel, "X", Resources.AMLDescrPortX, 0, _surroundingRect.X + (_surroundingRect.Width / 2));
            AmlHelper.AddIntegerElement(xel, "Y", Resources.AMLDescrPortY, 0, _surroundingRect.Y + (_surroundingRect.Height / 2));
            // The Connector ID is the GUID mapped to connectorId, the same value logical lines use
            // for RefPartnerSideA and RefPartnerSideB in non-legacy InternalLinks.
            XElement xEl = new XElement(MTPGlobals.MTPNamespace + "ExternalInterface",
              new XAttribute("Name", "Connector"),
              new XAttribute("RefBaseClassPath", "MTPHMIICLib/ConnectorInterface/MassFlowConnector"),
              new XAttribute("ID", UUIDManager.Instance.GetGuidByConnectionPointIndex(connectorId).ToString()));
            xel.Add(xEl);
        }

        private void AddMeasurementPointDataForHMIList(XElement xel)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            // The centre position is computed exactly as in AddNozzleDataForHMIList.
            AmlHelper.AddIntegerElement(xel, "X", Resources.AMLDescrPortX, 0, _surroundingRect.X + _surroundingRect.Width / 2);
            AmlHelper.AddIntegerElement(xel, "Y", Resources.AMLDescrPortY, 0, _surroundingRect.Y + _surroundingRect.Height / 2);
            // Measurement points declare an information flow rather than a mass flow connector.
            XElement xEl = new XElement(MTPGlobals.MTPNamespace + "ExternalInterface",
              new XAttribute("Name", "Connector"),
              new XAttribute("RefBaseClassPath", "MTPHMIICLib/ConnectorInterface/InformationFlowConnector"),
              new XAttribute("ID", UUIDManager.Instance.GetGuidByConnectionPointIndex(connectorId).ToString()));
            xel.Add(xEl);
        }

        private void AddLogicalPortDataForHMIList(XElement xel)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            AmlHelper.AddIntegerElement(xel, "X", Resources.AMLDescrPortX, 0, _surroundingRect.X + (_surroundingRect.Width / 2));
            AmlHelper.AddIntegerElement(xel, "Y", Resources.AMLDescrPortY, 0, _surroundingRect.Y + (_surroundingRect.Height / 2));
            // Logical ports use the same connector class as measurement points.
            XElement xEl = new XElement(MTPGlobals.MTPNamespace + "ExternalInterface",
              new XAttribute("Name", "Connector"),
              new XAttribute("RefBaseClassPath", "MTPHMIICLib/ConnectorInterface/InformationFlowConnector"),
              new XAttribute("ID", UUIDManager.Instance.GetGuidByConnectionPointIndex(connectorId).ToString()));
            xel.Add(xEl);
        }

        protected override void AddConnectionForInternalLinks(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // Add nothing -> is done by the connector flange
        }

        /// <summary>
        /// Nozzles contribute no function block variables to the instance list or the source list.
        /// </summary>
        protected override void AddFbVarsForInstanceList(XElement xel, LList<int> objectIDs, ref int nObjectIndex, LDictionary<string, string> dict = null)
        {
            // Do nothing
        }

        protected override void AddFbVarsForSourceList(XDocument xDoc, XElement xel, LList<int> objectIDs)
        {
            // Do nothing
        }
    }
}

using _3S.CoDeSys.Utilities;
using BravoVex.Helper;
using BravoVex.Properties;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace BravoVex.MTP_Export
{
    /// <summary>
    /// Plain image exported only with its size and an empty hierarchy level. It has no ports, links
    /// or function block variables.
    /// </summary>
    internal class VisualMTPImage : AbstractVisualMTPObject
    {
        public VisualMTPImage(int nObjectId, int x, int y, int width, int height,
          string stName, string stInstanceName) : base(MTPObjectType.VS_Image, nObjectId, x, y, width, height, stName, stInstanceName)
        {
            _stRefBaseSystemUnitPathObjectSpecific = "VisualObject";
        }

        /// <summary>
        /// Overrides the implementation of the VisualObject class.
        /// Write the needed XElements for the CAEX File Version 3.0 file.
        /// </summary>
        /// <param name="xel">The xml element in which the object information should be added. This XElement must not be null. 
        /// The correct namespace must be specified.</param>
        /// <param name="mtpObjectsDict">Dictionary that contains all MTPConnectionLines and MTPNozzles of the document</param>
        protected override void AddObjectDataForHMIList(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // The resource strings are format patterns that take the object name as their first
            // argument.
            AmlHelper.AddIntegerElement(xel, "Width", string.Format(Resources.AMLDescrWidth, _stName), 0, _surroundingRect.Width);
            AmlHelper.AddIntegerElement(xel, "Height", string.Format(Resources.AMLDescrHeight, _stName), 0, _surroundingRect.Height);
            // The value is always written empty. The default is also empty.
            AmlHelper.AddStringElement(xel, "HierarchyLevel", Resources.AMLDescrImageHierarchyLevel, string.Empty, string.Empty);
        }

        protected override void AddConnectionForInternalLinks(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // Add nothing
        }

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

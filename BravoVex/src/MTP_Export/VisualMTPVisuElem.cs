/*
 * Represents a visual element of the MTP export whose object-specific reference path part is
 * "CodesysObject". The constructor also turns _bDump off. Every export hook is overridden to add
 * nothing, so the element contributes no list entries through these hooks.
 */
using System.Xml.Linq;
using _3S.CoDeSys;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.LogicObject;
using _3S.CoDeSys.Utilities;
using System.Windows;
using BravoVex.MTP_Import;
using BravoVex.MTPManager;
using BravoVex.Helper;

namespace BravoVex.MTP_Export
{
    class VisualMTPVisuElem : AbstractVisualMTPObject
    {
        public VisualMTPVisuElem(MTPObjectType mtpObjectType, int nObjectId, int x, int y, int width, int height, string stName, string stInstanceName) 
            : base(mtpObjectType, nObjectId, x, y, width, height, stName, stInstanceName)
        {
            _stRefBaseSystemUnitPathObjectSpecific = "CodesysObject";

            _bDump = false;
        }
        protected override void AddObjectDataForHMIList(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // Has no exalted role
        }

        protected override void AddConnectionForInternalLinks(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // Has no exalted role
        }

        /// <summary>
        /// Both variable-list hooks are empty, so this element adds no function-block variables to
        /// the instance list or the source list.
        /// </summary>
        protected override void AddFbVarsForInstanceList(XElement xel, LList<int> objectIDs, ref int nObjectIndex, LDictionary<string, string> dict = null)
        {
        }

        protected override void AddFbVarsForSourceList(XDocument xDoc, XElement xel, LList<int> objectIDs)
        {
        }

        
    }
}

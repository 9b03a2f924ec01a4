using System;
using System.Collections.Generic;
using _3S.CoDeSys.Utilities;   // LList<>

namespace BravoVex.Helper
{
    /// <summary>
    /// Internal class for layout description of a variable.
    /// Simple object holding the name.
    /// </summary>
    class AmlVariableDescription
    {
        // Private
        /// <summary>
        /// Name of the variable.
        /// </summary>
        private string _stVarName = "";

        /// <summary>
        /// Attribute Datatype of the variable.
        /// </summary>
        private string _stAttributeDataType = "";

        /// <summary>
        /// RefAttributeType of the variable.
        /// </summary>
        private string _stRefAttributeType = "";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="stVarName">Name of the created variable</param>
        ///  <param name="stAttributeDataType">Attribute data type of the created variable</param>
        ///  <param name="stRefAttributeType">Reference attribute type of the created variable</param>
        public AmlVariableDescription(string stVarName, string stAttributeDataType, string stRefAttributeType)
        {
            // Values are stored as given, with no check for null or empty; the empty-string
            // defaults above apply only until this constructor runs, so null arguments end up
            // stored as null.
            _stVarName = stVarName;
            _stAttributeDataType = stAttributeDataType;
            // The data type and reference attribute type are kept as separate strings, so a caller
            // can set either one without the other.
            _stRefAttributeType = stRefAttributeType;
        }

        /// <summary>
        /// Returns the variable name.
        /// </summary>
        public string Name
        {
            get
            {
                return _stVarName;
            }
        }

        /// <summary>
        /// Returns the variable type.
        /// </summary>
        public string AttributeDataType
        {
            get
            {
                return _stAttributeDataType;
            }
        }

        /// <summary>
        /// Returns the reference attribute type of the variable.
        /// </summary>
        public string RefAttributeType
        {
            get
            {
                return _stRefAttributeType;
            }
        }
    }

    /// <summary>
    /// Internal class for FB model description.
    /// </summary>
    class AmlFbDescription
    {
        /// <summary>
        /// Internal private vars.
        /// </summary>
        private string _stRefbaseSystemUnitPath = "";

        /// <summary>
        /// List of the function block variables.
        /// </summary>
        private LList<AmlVariableDescription> _amlFbVars = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="stRefbaseSystemUnitPath">Path within the fb library</param>
        /// <param name="amlFbVars">List of the function block variables</param>
        public AmlFbDescription(string stRefbaseSystemUnitPath, LList<AmlVariableDescription> amlFbVars)
        {
            // The path is stored as given, and callers combine it with the library prefix
            // constants; it is not checked or joined with anything here.
            _stRefbaseSystemUnitPath = stRefbaseSystemUnitPath;
            // The list is stored by reference, not copied, so later changes to the caller's list
            // are seen through FbVariables. A null list stays null.
            _amlFbVars = amlFbVars;
        }

        /// <summary>
        /// Return the path within the fb library.
        /// </summary>
        public string SystemUnitPath
        {
            get
            {
                return _stRefbaseSystemUnitPath;
            }
        }

        /// <summary>
        /// Returns the reference list of all variables.
        /// </summary>
        public LList<AmlVariableDescription> FbVariables
        {
            get
            {
                // Returns the same list instance held by this object, so callers that add or
                // remove entries change this description.
                return _amlFbVars;
            }
        }
    }
}

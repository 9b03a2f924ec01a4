using _3S.CoDeSys.Core.LanguageModel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BravoVex.MTP_Export
{
    /// <summary>
    /// Structure to Precompile 
    /// </summary>
    public class PrecompileScopeService
    {
        /// <summary>
        /// Name of the Service
        /// </summary>
       public String Name { get; private set; }
        
        ///<summary>
        /// Structure for the service variable 
        /// </summary>
       public IVariable Variable { get; private set; }

        /// <summary>
        /// List of Procedures
        /// </summary>
       public IVariable[] Procedures { get; private set; }

        /// <summary>
        /// List of Parameters
        /// </summary>
       public IVariable[] Parameters { get; private set; }

        
       /// <summary>
       /// Arrays are stored as given, not copied, so later changes by the caller show through here.
       /// </summary>
       public PrecompileScopeService(string name, IVariable var, IVariable[] proc, IVariable[] param)
       {
           Name = name;
           Variable = var;
           Procedures = proc;
           Parameters = param;
       }
    }
}

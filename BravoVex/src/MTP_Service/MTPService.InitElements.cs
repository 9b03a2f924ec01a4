using System;
using System.Collections.Generic;


using _3S.CoDeSys;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Commands;

using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.PlcLogicObject;
using _3S.CoDeSys.ApplicationObject.BitChannel;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.LanguageModel;
using _3S.CoDeSys.LanguageModelUtilities;
using _3S.CoDeSys.SymbolConfigObject;
using _3S.CoDeSys.POUObject;
using _3S.CoDeSys.DeclarationEditor;
using _3S.CoDeSys.ImplementationObject;
using _3S.CoDeSys.STObject;

using _3S.CoDeSys.MethodObject;

using _3S.CoDeSys.VisualObject;
using _3S.CoDeSys.VisualStyles;

using _3S.CoDeSys.InterfaceObject;
using _3S.CoDeSys.GVLObject;

using _3S.CoDeSys.DeviceObject;

using _3S.CoDeSys.ApplicationManager;
using _3S.CoDeSys.ObjectManagerUtilities;

using BravoVex.Properties;
using BravoVex.Helper;
using BravoVex.MTPManager;
using BravoVex.UserInterface;
using BravoVex.MTP_Export;

namespace BravoVex.MTP_Service
{
    public partial class MTPService
    {
        protected void InitMTPServiceElements(ref string pouInterface, ref string pouStImplementation, ref string fbInitInterface, ref string fbInitImplementation, bool isCreate)
        {
            if (pouInterface == null)
            {
                pouInterface = "";
            }  
                
            if (pouStImplementation == null)
            {
                pouStImplementation = "";
            }  
                
            if (fbInitInterface == null)
            {
                fbInitInterface = "";
            }	
  
            if (fbInitImplementation == null)
            {
                fbInitImplementation = "";
            }	

            //POU-Interface
            if (pouInterface == "" ||isCreate)
            {
                //Procedures
                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, "// Procedures (generated automatically; do not edit this block!)", false, "VAR", (int) POU_FB_VarBlocks_E.Procedures);

                //Equipment
                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, "// Equipment (generated automatically; do not edit this block!)", false, "VAR", (int) POU_FB_VarBlocks_E.Equipment);

                //ProcessValues_In
                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, "// Process Values In (generated automatically; do not edit this block!)", false, "VAR", (int) POU_FB_VarBlocks_E.ProcessValues_In);

                //ProcessValues_Out
                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, "// Process Values Out (generated automatically; do not edit this block!)", false, "VAR", (int) POU_FB_VarBlocks_E.ProcessValues_Out);

                //ConfigParameters
                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, "// ConfigParameters (generated automatically; do not edit this block!)", false, "VAR", (int) POU_FB_VarBlocks_E.ConfigParameter);

                //ProcedureParameters
                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, "// ProcedureParameters (generated automatically; do not edit this block!)", false, "VAR", (int) POU_FB_VarBlocks_E.ProcedureParameter);

                //ReportValues
                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, "// ReportValues (generated automatically; do not edit this block!)", false, "VAR", (int) POU_FB_VarBlocks_E.ReportValue);

                //Arrays of serice
                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, "// Arrays of service (generated automatically; do not edit this block!)", false, "VAR", (int) POU_FB_VarBlocks_E.ArraysService);

                //Arrays of procedures
                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, "// Arrays of procedures (generated automatically; do not edit this block!)", false, "VAR", (int)POU_FB_VarBlocks_E.ArraysProcedures);

                //User Data
                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, "// User Variables", false, "VAR", (int)POU_FB_VarBlocks_E.User);


            }

            //FBInit-Interface
            if (fbInitInterface == "" ||isCreate)
            {
                //InputVariables
                    ObjectHelper.POU_VariableDeclaration_S variableItem = new ObjectHelper.POU_VariableDeclaration_S();
                    variableItem.m_Name = "bInitRetains";
                    variableItem.m_Type = "BOOL";
                    ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface, variableItem, "VAR_INPUT");

                    variableItem.m_Name = "bInCopyCode";
                    variableItem.m_Type = "BOOL";
                    ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface, variableItem, "VAR_INPUT");


                    //Labels
                    ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface, "// Labels", false, "VAR_INPUT", (int)POU_FB_VarBlocks_E.Equipment);
                        //tagname
                        variableItem.m_Name = "TagName";
                        variableItem.m_Type = "String(16)";
                        ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface, variableItem, "VAR_INPUT", (int)POU_FB_VarBlocks_E.Equipment, true);

                        //tagdescrition
                        variableItem.m_Name = "TagDescription";
                        variableItem.m_Type = "String(32)";
                        ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface, variableItem, "VAR_INPUT", (int)POU_FB_VarBlocks_E.Equipment, true);


                    
                    //Equipment
                    ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface, "// Equipments", false, "VAR_INPUT", (int)POU_FB_VarBlocks_E.ProcessValues_In);

                    //ProcessValues_In
                    ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface, "// ProcessValues_Ins", false, "VAR_INPUT", (int)POU_FB_VarBlocks_E.ProcessValues_Out);

                    //ProcessValues_Out
                    ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface, "// ProcessValues_Outs", false, "VAR_INPUT", (int)POU_FB_VarBlocks_E.ConfigParameter);

            }

            //FBInit-Implementation
            if (fbInitImplementation == "" ||isCreate)
            {
                //InputVariables
                    fbInitImplementation = "FB_Init := TRUE;\n";
                    fbInitImplementation += "\n";
                    fbInitImplementation += "THIS^.TagName := GetTagName( TagName , THIS^.FbName );\n";
                    fbInitImplementation += "THIS^.TagDescription := TagDescription;;\n";
                    fbInitImplementation += "\n";

            }


        }

        internal static Dictionary<Guid, CreateMTPServiceForm> M_mGuid2CreateMTPServiceForm = new Dictionary<Guid, CreateMTPServiceForm>();


        private enum POU_FB_VarBlocks_E
        {
            Procedures = 0,
            Equipment = 1,
            ProcessValues_In = 2,
            ProcessValues_Out = 3,
            ConfigParameter = 4,
            ProcedureParameter = 5,
            ReportValue = 6,
            ArraysService = 7,
            ArraysProcedures = 8,
            User = 9
        }
    }
}

/*
 * Builds a PLCopen XML project document, as one string, from a tree of Object_S nodes that
 * describe function blocks, methods, actions, folders, variable groups, variables, documentation
 * and ST or SFC bodies. GeneratePLCopen runs two passes. First, ProcessObject folds each input
 * tree into a PLCopenObject_S tree, collecting interface and body XML fragments on the owning
 * node. Then ProcessPLCopenObject walks that tree, adding one POU string per function block to
 * m_lPOUs and nested project-structure lines to m_lObjects. Both lists and the fixed fragments set
 * by InitPLCopenVars are instance state, so calls on one instance must not overlap. Static helpers
 * escape text for XML, create GUIDs, and append a default interface or a linear SFC sequence to an
 * input node before generation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BravoVex.Helper
{
  /// <summary>
  /// Holds the per-run output lists, so one instance yields one document per GeneratePLCopen call;
  /// the nested enums and node classes form its input and intermediate model.
  /// </summary>
  class PLCopenHelper
  {
    /// <summary>
    /// Access level that ProcessVisibilityPLCObject writes as an access-modifier data block;
    /// Visibility_Undefined_e writes nothing.
    /// </summary>
    public enum Visibility_E
    {
      Visibility_Undefined_e = 0,
      Visibility_Public_e,
      Visibility_Protected_e,
      Visibility_Private_e,
      Visibility_Internal_e,
      Visibility_Final_e,
    }
    /// <summary>
    /// Records which kind of body a node got; only the SFC value changes output, by adding the SFC
    /// settings block to methods and actions.
    /// </summary>
    public enum ImplementationType_E
    {
      ImplementationType_Undefined_e = 0,
      ImplementationType_ST_e,
      ImplementationType_SFC_e,
    }
    /// <summary>
    /// Node kind for both Object_S and PLCopenObject_S. ObjectType_Undefined_e must stay 0: a new
    /// PLCopenObject_S carries it, and the folder branch of ProcessObject tests for it to recognise
    /// an unfilled top-level entry.
    /// </summary>
    public enum ObjectType_E
    {
      ObjectType_Undefined_e = 0,
      ObjectType_FunctionBlock_e,
      ObjectType_Method_e,
      ObjectType_Action_e,
      ObjectType_VariableGroup_e,
      ObjectType_Variable_e,
      ObjectType_Documentation_e,
      ObjectType_ImplementationST_e,
      ObjectType_ImplementationSFC_e,
      ObjectType_Folder_e,
      ObjectType_SFC_Step_e,
      ObjectType_SFC_Transition_e,
      ObjectType_SFC_JumpStep_e,
    }

    /// <summary>
    /// Selects which interface section a variable group opens; Undefined writes no section
    /// elements, though the group's variables are still emitted.
    /// </summary>
    public enum VariableGroup_E
    {
      VariableGroup_Undefined_e = 0,
      VariableGroup_Input_e,
      VariableGroup_InOut_e,
      VariableGroup_Output_e,
      VariableGroup_Local_e,
      VariableGroup_Temp_e,
    }
    /// <summary>
    /// Written into each SFC step as its integer value, so member order sets the numbers emitted:
    /// Undefined 0, NoAcces 1, Read 2, Write 3, ReadWrite 4.
    /// </summary>
    public enum VariableSymbol_E
    {
      VariableSymbol_Undefined_e = 0,
      VariableSymbol_NoAcces_e,
      VariableSymbol_Read_e,
      VariableSymbol_Write_e,
      VariableSymbol_ReadWrite_e,
    }

    /// <summary>
    /// Input node built by callers; m_Type decides which of the other fields ProcessObject reads,
    /// and children in m_lSubObjects are visited in list order.
    /// </summary>
    public class Object_S
    {
      public Object_S()
      {
      }
      /// <summary>
      /// Left at its default, Undefined, the node and all its children are skipped by
      /// ProcessObject.
      /// </summary>
      public ObjectType_E m_Type;

      public string m_Name = "";
      public Visibility_E m_Visibility;
      /// <summary>
      /// Children: members of a function block or folder, variables of a group, SFC elements of an
      /// SFC body, or, for a variable, a nested type of which only the first entry is used.
      /// </summary>
      public List<Object_S> m_lSubObjects = new List<Object_S>();
      /// <summary>
      /// Written verbatim as the ObjectId of function blocks, methods and actions; CreateGuid gives
      /// a fresh value.
      /// </summary>
      public string m_Guid = "";

      public string m_Extends = "";

      public VariableGroup_E m_VariableGroup;
      /// <summary>
      /// Marks the group's opening element as constant; it does not affect the closing element.
      /// </summary>
      public bool m_VariableGroup_IsConstant;

      /// <summary>
      /// Used as the element name of a plain type, or as the name of a derived type when
      /// m_VariableIsDerrived is set.
      /// </summary>
      public string m_VariableType = "";
      /// <summary>
      /// An empty string means no initial value element is written; any other text becomes a simple
      /// value.
      /// </summary>
      public string m_VariableDefault = "";

      /// <summary>
      /// Pointer and array each wrap the type element; when both are set, the array is outermost
      /// and the pointer is its base type.
      /// </summary>
      public bool m_VariableIsPointer;
      public bool m_VariableIsArray;
      public bool m_VariableIsDerrived;

      /// <summary>
      /// Bounds of a single dimension, written as decimal integers; read only when
      /// m_VariableIsArray is set.
      /// </summary>
      public int m_VariableArray_Lower;
      public int m_VariableArray_Upper;

      /// <summary>
      /// XML-escaped by ProcessObject before it is stored on the owner.
      /// </summary>
      public string m_Documentation = "";

      /// <summary>
      /// Structured Text source of an ST body node; it is XML-escaped and wrapped in an ST element.
      /// </summary>
      public string m_Implementation = "";

      //SFC
      public int m_SFC_LocalId = -1;
      /// <summary>
      /// Local ids of the predecessor elements; each becomes one connection reference. The local id
      /// itself defaults to -1, which the highest-id scan of the SFC body ignores because that scan
      /// starts at 0.
      /// </summary>
      public List<int> m_lSFC_ConnectionsIn = new List<int>();
      /// <summary>
      /// Emits the step with the initial-step attribute; AddSFCSequence sets it only on its Init
      /// step.
      /// </summary>
      public bool m_SFC_Step_IsInitial;
      /// <summary>
      /// Action names are copied into the step's attribute block as given; an empty value leaves
      /// the attribute empty.
      /// </summary>
      public string m_SFC_Step_MainAction = "";
      public string m_SFC_Step_EntryAction = "";
      public string m_SFC_Step_ExitAction = "";
      public VariableSymbol_E m_SFC_VariableSymbol;
      /// <summary>
      /// Emitted twice: XML-escaped as the expression of the helper input variable, and as given in
      /// the transition's attribute block.
      /// </summary>
      public string m_SFC_Transition_Condition = "";
      /// <summary>
      /// Name of the step that the jump returns to; it has to equal some step's m_Name.
      /// </summary>
      public string m_SFC_JumpStep_Target = "";
      /// <summary>
      /// Copied onto the owner by the SFC body branch; it switches the Init and CurrentStep flags
      /// in the SFC settings from declared to used.
      /// </summary>
      public bool m_SFC_OwnInitAndCurrentStep;
    }

    /// <summary>
    /// Intermediate node built by ProcessObject: one per function block, method, action or folder,
    /// with variable groups, variables, documentation and bodies folded into its string fields.
    /// </summary>
    public class PLCopenObject_S
    {
      public PLCopenObject_S()
      {
      }
      /// <summary>
      /// Stays Undefined for a top-level entry that no function block or folder filled;
      /// ProcessPLCopenObject then skips that entry.
      /// </summary>
      public ObjectType_E m_Type;

      public string m_Name = "";
      public Visibility_E m_Visibility;
      public List<PLCopenObject_S> m_lSubObjects = new List<PLCopenObject_S>();
      public string m_Guid = "";
      /// <summary>
      /// Grows by appending: each variable group adds its opening element, then its variables, then
      /// its closing element, in the order the groups appear.
      /// </summary>
      public string m_Interface = "";

      public string m_Documentation = "";
      /// <summary>
      /// Complete body XML; a later body node on the same owner replaces an earlier one.
      /// </summary>
      public string m_Implementation = "";
      /// <summary>
      /// Only the SFC value is checked, by the method and action writers.
      /// </summary>
      public ImplementationType_E m_ImplementationType;

      public bool m_SFC_OwnInitAndCurrentStep;
    }

    //Members
    //PLCopen
    protected string m_PLCopen_ProjectHeader;
    /// <summary>
    /// Fixed fragments set once by InitPLCopenVars; GeneratePLCopen places them around the
    /// generated lists.
    /// </summary>
    protected string m_PLCopen_ProjectFooter;
    protected string m_PLCopen_POUsHeader;
    protected string m_PLCopen_POUsFooter;
    protected string m_PLCopen_Instances;
    protected string m_PLCopen_ObjectsHeader;
    protected string m_PLCopen_ObjectsFooter;

    /// <summary>
    /// Top-level intermediate entries, one per input node in the list given to GeneratePLCopen.
    /// </summary>
    protected List<PLCopenObject_S> m_lPLCopenObjects = new List<PLCopenObject_S>();
    /// <summary>
    /// Finished POU elements, one per function block at any folder depth.
    /// </summary>
    protected List<string> m_lPOUs = new List<string>();
    /// <summary>
    /// Project-structure lines. A container's opening and closing lines are added around its
    /// children's lines, so the order of this list is the nesting order.
    /// </summary>
    protected List<string> m_lObjects = new List<string>();

    //Construction

    public PLCopenHelper()
    {
      // The fragments have to be set before the first GeneratePLCopen; concatenating the
      // still-null fields would add nothing.
      InitPLCopenVars();
    }

    //Public
    public static string CreateGuid()
    {
      // Default format: 32 lowercase hex digits in hyphen-separated groups.
      return Guid.NewGuid().ToString();
    }
    /// <summary>
    /// Escapes the five XML special characters one character at a time and leaves every other
    /// character unchanged; for example, a&lt;b &amp; c becomes a&amp;lt;b &amp;amp; c. rText must
    /// not be null, because its Length is read.
    /// </summary>
    public static string EncodeXml(string rText)
    {
      string sEncode = "";
      for (int index = 0; index < rText.Length; index++)
      {
        char cValue = rText[index];
        switch (cValue)
        {
          // The ampersand is escaped like any other character, so an entity already in the input,
          // such as &lt;, becomes &amp;lt;.
          case (char)38: //&
            sEncode += "&amp;";
            break;
          case (char)39:// '
            sEncode += "&apos;";
            break;
          case (char)34:// "
            sEncode += "&quot;";
            break;
          case (char)60:  // <
            sEncode += "&lt;";
            break;
          case (char)62:  // >
            sEncode += "&gt;";
            break;
          default:
            {
              sEncode += cValue.ToString();
              break;
            }
        }
      }
      return sEncode;
    }

    /// <summary>
    /// Reverses the five named entities by replacing them one after another; numeric character
    /// references and any other entities stay unchanged.
    /// </summary>
    public static string DecodeXml(string rText)
    {
      string sDecode = string.Copy(rText);
      sDecode = sDecode.Replace("&amp;", "&");
      sDecode = sDecode.Replace("&apos;", "'");
      sDecode = sDecode.Replace("&quot;", "\"");
      sDecode = sDecode.Replace("&lt;", "<");
      sDecode = sDecode.Replace("&gt;", ">");
      return sDecode;
    }

    /// <summary>
    /// Returns the whole document as one string. Each call clears the intermediate and output lists
    /// first, so repeated calls on one instance do not accumulate output.
    /// </summary>
    public string GeneratePLCopen(List<Object_S> rlObjects)
    {
      {
        m_lPLCopenObjects.Clear();
        m_lPOUs.Clear();
        m_lObjects.Clear();
        for (int i = 0; i < rlObjects.Count; i++)
        {
          // The entry is added empty, with type Undefined, and filled in place by ProcessObject: a
          // function block fills this entry itself, while method and action nodes attach children
          // to it.
          m_lPLCopenObjects.Add(new PLCopenObject_S());
          var oLast = m_lPLCopenObjects.Last();
          ProcessObject(rlObjects[i], ref oLast);
        }
        for (int i = 0; i < m_lPLCopenObjects.Count; i++)
        {
          // Runs only after every input tree has been folded, because the POU text reads the fully
          // collected interface and body strings.
          ProcessPLCopenObject(m_lPLCopenObjects[i]);
        }
      }

      // Layout: project header, POU list, instances, project-structure list, then the footers,
      // with each list in insertion order.
      string sPLCopen = "";
      {
        sPLCopen += m_PLCopen_ProjectHeader;
        sPLCopen += m_PLCopen_POUsHeader;
        {
          for (int i = 0; i < m_lPOUs.Count; i++)
          {
            sPLCopen += m_lPOUs[i];
          }
        }
        sPLCopen += m_PLCopen_POUsFooter;
        // The instances section holds only an empty configurations element.
        sPLCopen += m_PLCopen_Instances;
        sPLCopen += m_PLCopen_ObjectsHeader;
        {
          for (int i = 0; i < m_lObjects.Count; i++)
          {
            sPLCopen += m_lObjects[i];
          }
        }
        sPLCopen += m_PLCopen_ObjectsFooter;
        sPLCopen += m_PLCopen_ProjectFooter;
      }

      return sPLCopen;
    }

    /// <summary>
    /// Appends three empty, non-constant variable groups in the order input, output, local; each
    /// yields an opening and a closing element with nothing between them. Calling it twice adds the
    /// groups twice.
    /// </summary>
    public static void AddDefaultInterface(ref PLCopenHelper.Object_S rObject)
    {
      Object_S oInput = new Object_S();
      oInput.m_Type = ObjectType_E.ObjectType_VariableGroup_e;
      oInput.m_VariableGroup = VariableGroup_E.VariableGroup_Input_e;
      rObject.m_lSubObjects.Add(oInput);

      Object_S oOutput = new Object_S();
      oOutput.m_Type = ObjectType_E.ObjectType_VariableGroup_e;
      oOutput.m_VariableGroup = VariableGroup_E.VariableGroup_Output_e;
      rObject.m_lSubObjects.Add(oOutput);

      Object_S oLocal = new Object_S();
      oLocal.m_Type = ObjectType_E.ObjectType_VariableGroup_e;
      oLocal.m_VariableGroup = VariableGroup_E.VariableGroup_Local_e;
      rObject.m_lSubObjects.Add(oLocal);
    }

    /// <summary>
    /// Appends a closed chain of SFC elements with consecutive local ids starting at 0: an Init
    /// step, then length-1 pairs of transition and step, then a final transition and a jump back to
    /// the Init step. Each element connects to the id just before it. For length 3: Init 0,
    /// transition 1, Step0 2, transition 3, Step1 4, transition 5, jump 6. Length 0 adds nothing.
    /// </summary>
    public static void AddSFCSequence(ref PLCopenHelper.Object_S rObject, string rName, uint length)
    {
      {
        if (length == 0)
        {
          return;
        }
        // Ids restart at 0 on each call, whatever sub-objects rObject already holds.
        int iLocalId = 0;
        {
          Object_S oInit = new Object_S();
          oInit.m_Type = ObjectType_E.ObjectType_SFC_Step_e;
          oInit.m_Name = "Init_" + rName;
          oInit.m_SFC_LocalId = iLocalId;
          iLocalId++;
          oInit.m_SFC_Step_IsInitial = true;
          // Only the Init step sets a symbol; the other steps keep Undefined, which is written as
          // 0.
          oInit.m_SFC_VariableSymbol = VariableSymbol_E.VariableSymbol_NoAcces_e;
          rObject.m_lSubObjects.Add(oInit);

          uint iStepCounter = 0;
          // Starting at 1 gives length-1 middle steps, so the Init step counts towards length;
          // length 1 yields only Init, one transition and the jump.
          for (uint i = 1; i < length; i++)
          {
            Object_S oTransition = new Object_S();
            oTransition.m_Type = ObjectType_E.ObjectType_SFC_Transition_e;
            oTransition.m_Name = "";
            oTransition.m_lSFC_ConnectionsIn.Add(iLocalId - 1);
            oTransition.m_SFC_LocalId = iLocalId;
            iLocalId++;
            oTransition.m_SFC_Transition_Condition = "TRUE";
            rObject.m_lSubObjects.Add(oTransition);

            Object_S oStep = new Object_S();
            oStep.m_Type = ObjectType_E.ObjectType_SFC_Step_e;
            // Step names count from 0, separately from local ids, so the first middle step is
            // named Step0_ plus rName while its id is 2.
            oStep.m_Name = "Step" + iStepCounter.ToString() + "_" + rName;
            iStepCounter++;
            oStep.m_lSFC_ConnectionsIn.Add((iLocalId) - 1);
            oStep.m_SFC_LocalId = iLocalId;
            iLocalId++;
            rObject.m_lSubObjects.Add(oStep);
          }

          // The final transition leaves the last middle step, or the Init step when length is 1.
          Object_S oFinalTransition = new Object_S();
          oFinalTransition.m_Type = ObjectType_E.ObjectType_SFC_Transition_e;
          oFinalTransition.m_Name = "";
          oFinalTransition.m_lSFC_ConnectionsIn.Add(iLocalId - 1);
          oFinalTransition.m_SFC_LocalId = iLocalId;
          iLocalId++;
          oFinalTransition.m_SFC_Transition_Condition = "TRUE";
          rObject.m_lSubObjects.Add(oFinalTransition);

          // The jump step gets no name; it carries only its target.
          Object_S oJumpStep = new Object_S();
          oJumpStep.m_Type = ObjectType_E.ObjectType_SFC_JumpStep_e;
          // The target has to equal the Init step's name so that the jump resolves to that step.
          oJumpStep.m_SFC_JumpStep_Target = "Init_" + rName;
          oJumpStep.m_lSFC_ConnectionsIn.Add(iLocalId - 1);
          oJumpStep.m_SFC_LocalId = iLocalId;
          iLocalId++;
          rObject.m_lSubObjects.Add(oJumpStep);
        }

      }
    }
    //Protected
    protected void InitPLCopenVars()
    {
      // The project header holds the XML declaration, the PLCopen TC6 namespace, a fixed file and
      // content header, and coordinate scaling of 1 for FBD, LD and SFC; it is emitted unchanged
      // on every run.
      m_PLCopen_ProjectHeader = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n          <project xmlns=\"http://www.plcopen.org/xml/tc6_0200\" >\r\n             <fileHeader companyName=\"Zallevia AG &amp; Co. KG\" productName=\"CODESYS the IEC 61131-3 programming system provided by Zallevia\" productVersion=\"CODESYS V3.5 SP12 Patch 6 pbF\" creationDateTime=\"2021-10-05T09:39:42.8589596\" />\r\n                    <contentHeader name=\"Zallevia.project\" modificationDateTime=\"2021-09-28T13:25:35.1453985\" >\r\n                         <coordinateInfo>\r\n                           <fbd>\r\n                             <scaling x=\"1\" y=\"1\" />\r\n                              </fbd>\r\n                              <ld>\r\n                                <scaling x=\"1\" y=\"1\" />\r\n                                 </ld>\r\n                                 <sfc>\r\n                                   <scaling x=\"1\" y=\"1\" />\r\n                                    </sfc>\r\n                                  </coordinateInfo>\r\n                                  <addData>\r\n                                    <data name=\"http://www.3s-software.com/plcopenxml/projectinformation\" handleUnknown=\"implementation\" >\r\n                                         <ProjectInformation />\r\n                                       </data>\r\n                                     </addData>\r\n                                   </contentHeader>\r\n";
      m_PLCopen_ProjectFooter = "</project>\r\n";
      // POUs are written inside types and pous, preceded by an empty dataTypes element.
      m_PLCopen_POUsHeader = "  <types>\r\n    <dataTypes />\r\n    <pous>\r\n";
      m_PLCopen_POUsFooter = "    </pous>\r\n  </types>\r\n";
      m_PLCopen_Instances = "  <instances>\r\n    <configurations />\r\n  </instances>\r\n";
      // The project structure goes into a vendor data block that readers which do not know it are
      // told to discard.
      m_PLCopen_ObjectsHeader = "  <addData>\r\n    <data name = \"http://www.3s-software.com/plcopenxml/projectstructure\" handleUnknown=\"discard\" >\r\n   \r\n         <ProjectStructure>\r\n";
      m_PLCopen_ObjectsFooter = "      </ProjectStructure>\r\n    </data>\r\n  </addData>\r\n";
    }


    /// <summary>
    /// Folds one input node into rPLCopenObject and recurses into its children. Function block and
    /// variable-group children write into the same target, so their variables and bodies land on
    /// the owner. Method, action and folder nodes add a new child target and recurse into it.
    /// Undefined and SFC element types are ignored here; the SFC elements are handled by the SFC
    /// body branch.
    /// </summary>
    protected void ProcessObject(Object_S rObject, ref PLCopenObject_S rPLCopenObject)
    {
      switch (rObject.m_Type)
      {
        case ObjectType_E.ObjectType_FunctionBlock_e:
          {
            // The function block fills the target directly instead of adding a child, so at top
            // level it turns the empty entry from GeneratePLCopen into the function block.
            rPLCopenObject.m_Name = rObject.m_Name;
            rPLCopenObject.m_Guid = rObject.m_Guid;
            rPLCopenObject.m_Type = rObject.m_Type;
            rPLCopenObject.m_Visibility = rObject.m_Visibility;
            for (int i = 0; i < rObject.m_lSubObjects.Count; i++)
            {
              ProcessObject(rObject.m_lSubObjects[i], ref rPLCopenObject);
            }
            break;
          }
        case ObjectType_E.ObjectType_Method_e:
          {
            // Methods become children of the current target; the method's own variable groups and
            // body recurse into that child.
            rPLCopenObject.m_lSubObjects.Add(new PLCopenObject_S());
            var oLast = rPLCopenObject.m_lSubObjects.Last();
            oLast.m_Name = rObject.m_Name;
            oLast.m_Guid = rObject.m_Guid;
            oLast.m_Type = rObject.m_Type;
            oLast.m_Visibility = rObject.m_Visibility;
            for (int i = 0; i < rObject.m_lSubObjects.Count; i++)
            {
              ProcessObject(rObject.m_lSubObjects[i], ref oLast);
            }
            break;
          }
        case ObjectType_E.ObjectType_Action_e:
          {
            // Actions take no visibility, and they are later written without an interface.
            rPLCopenObject.m_lSubObjects.Add(new PLCopenObject_S());
            var oLast = rPLCopenObject.m_lSubObjects.Last();
            oLast.m_Name = rObject.m_Name;
            oLast.m_Guid = rObject.m_Guid;
            oLast.m_Type = rObject.m_Type;
            for (int i = 0; i < rObject.m_lSubObjects.Count; i++)
            {
              ProcessObject(rObject.m_lSubObjects[i], ref oLast);
            }
            break;
          }
        case ObjectType_E.ObjectType_VariableGroup_e:
          {
            // The opening element comes first, then the variables, then the closing element, all
            // appended to the owner's m_Interface. A group of Undefined kind matches no case, so
            // its variables are appended without a section.
            switch (rObject.m_VariableGroup)
            {
              case VariableGroup_E.VariableGroup_Input_e:
                {
                  if (rObject.m_VariableGroup_IsConstant)
                  {
                    rPLCopenObject.m_Interface += "                <inputVars constant=\"true\">\n";
                  }
                  else
                  {
                    rPLCopenObject.m_Interface += "                <inputVars>\n";
                  }
                  break;
                }
              case VariableGroup_E.VariableGroup_InOut_e:
                {
                  if (rObject.m_VariableGroup_IsConstant)
                  {
                    rPLCopenObject.m_Interface += "                <inOutVars constant=\"true\">\n";
                  }
                  else
                  {
                    rPLCopenObject.m_Interface += "                <inOutVars>\n";
                  }
                  break;
                }
              case VariableGroup_E.VariableGroup_Output_e:
                {
                  if (rObject.m_VariableGroup_IsConstant)
                  {
                    rPLCopenObject.m_Interface += "                <outputVars constant=\"true\">\n";
                  }
                  else
                  {
                    rPLCopenObject.m_Interface += "                <outputVars>\n";
                  }
                  break;
                }
              case VariableGroup_E.VariableGroup_Local_e:
                {
                  if (rObject.m_VariableGroup_IsConstant)
                  {
                    rPLCopenObject.m_Interface += "                <localVars constant=\"true\">\n";
                  }
                  else
                  {
                    rPLCopenObject.m_Interface += "                <localVars>\n";
                  }
                  break;
                }
              case VariableGroup_E.VariableGroup_Temp_e:
                {
                  if (rObject.m_VariableGroup_IsConstant)
                  {
                    rPLCopenObject.m_Interface += "                <tempVars constant=\"true\">\n";
                  }
                  else
                  {
                    rPLCopenObject.m_Interface += "                <tempVars>\n";
                  }
                  break;
                }
            }
            // Variables are processed with the same target, so their XML lands in the owner's
            // interface between the group's elements.
            for (int i = 0; i < rObject.m_lSubObjects.Count; i++)
            {
              ProcessObject(rObject.m_lSubObjects[i], ref rPLCopenObject);
            }
            switch (rObject.m_VariableGroup)
            {
              case VariableGroup_E.VariableGroup_Input_e:
                {
                  rPLCopenObject.m_Interface += "                </inputVars>\n";
                  break;
                }
              case VariableGroup_E.VariableGroup_InOut_e:
                {
                  rPLCopenObject.m_Interface += "                </inOutVars>\n";
                  break;
                }
              case VariableGroup_E.VariableGroup_Output_e:
                {
                  rPLCopenObject.m_Interface += "                </outputVars>\n";
                  break;
                }
              case VariableGroup_E.VariableGroup_Local_e:
                {
                  rPLCopenObject.m_Interface += "                </localVars>\n";
                  break;
                }
              case VariableGroup_E.VariableGroup_Temp_e:
                {
                  rPLCopenObject.m_Interface += "                </tempVars>\n";
                  break;
                }
            }
            break;
          }
        case ObjectType_E.ObjectType_Variable_e:
          {
            // Variable XML goes onto the owner of the enclosing group, because groups pass the
            // same target down.
            rPLCopenObject.m_Interface += ProcessVariableObject(rObject);
            break;
          }
        case ObjectType_E.ObjectType_Documentation_e:
          {
            // Escaped here once and inserted unchanged later; a second documentation node replaces
            // the first.
            rPLCopenObject.m_Documentation = EncodeXml(rObject.m_Documentation);
            break;
          }
        case ObjectType_E.ObjectType_ImplementationST_e:
          {
            // The body text is escaped inside an XHTML element within ST; any earlier ST or SFC
            // body on the target is replaced.
            rPLCopenObject.m_Implementation = "          <ST>\r\n                    <xhtml xmlns=\"http://www.w3.org/1999/xhtml\" >";
            rPLCopenObject.m_Implementation += EncodeXml(rObject.m_Implementation);
            rPLCopenObject.m_Implementation += "</xhtml>\r\n                  </ST>\r\n";
            rPLCopenObject.m_ImplementationType = ImplementationType_E.ImplementationType_ST_e;
            break;
          }
        case ObjectType_E.ObjectType_ImplementationSFC_e:
          {
            // The start value does not matter, because the SFC branch resets the counter from the
            // steps' highest id.
            int iMaxId = 0;
            rPLCopenObject.m_Implementation = ProcessImplementationSFCObjectType(rObject, ref iMaxId);
            rPLCopenObject.m_ImplementationType = ImplementationType_E.ImplementationType_SFC_e;
            rPLCopenObject.m_SFC_OwnInitAndCurrentStep = rObject.m_SFC_OwnInitAndCurrentStep;
            break;
          }
        case ObjectType_E.ObjectType_Folder_e:
          {
            rPLCopenObject.m_lSubObjects.Add(new PLCopenObject_S());
            // A top-level entry is still empty and becomes the folder itself; below a function
            // block or another folder, the folder fills the entry just added.
            PLCopenObject_S oLast = rPLCopenObject.m_Type == ObjectType_E.ObjectType_Undefined_e ? rPLCopenObject : rPLCopenObject.m_lSubObjects.Last();

            // Name and type are set before recursing, so a nested folder sees a typed target and
            // attaches as a new sub-entry instead of taking over this one.
            oLast.m_Name = rObject.m_Name;
            oLast.m_Type = rObject.m_Type;
            for (int i = 0; i < rObject.m_lSubObjects.Count; i++)
            {
              ProcessObject(rObject.m_lSubObjects[i], ref oLast);
            }
            break;
          }
        default:
          {
            break;
          }
      }
    }

    /// <summary>
    /// Builds one variable element: the name, the type element from ProcessVariableObjectType, and
    /// an initial value only when a default is set. For example, name Count, type INT and default 5
    /// give a variable with an INT type element and the simple value 5.
    /// </summary>
    protected string ProcessVariableObject(Object_S rObject)
    {
      {
        string sVariable = "";
        sVariable += "            <variable name=\"";
        sVariable += rObject.m_Name;
        sVariable += "\">\n";
        sVariable += "              <type>\n";

        sVariable += ProcessVariableObjectType(rObject);

        sVariable += "              </type>\n";
        // Only an empty default skips the initial value element; a default of 0 is still written.
        if (rObject.m_VariableDefault != "")
        {
          sVariable += "                <initialValue>\r\n                          <simpleValue value=\"";
          sVariable += rObject.m_VariableDefault;
          sVariable += "\" />\r\n                        </initialValue>\r\n";
        }
        sVariable += "            </variable>\n";
        return sVariable;
      }
    }
    /// <summary>
    /// Wraps the type from the outside in: array, then pointer, then either the first sub-object's
    /// type, built recursively, or a leaf element. For example, an array 1 to 10 of pointer to INT
    /// produces array, dimension 1 to 10, baseType, pointer, baseType and the INT leaf, each closed
    /// in reverse.
    /// </summary>
    protected string ProcessVariableObjectType(Object_S rObject)
    {
      {
        string sVariableType = "";
        if (rObject.m_VariableIsArray)
        {
          sVariableType += "                <array>\n";
          sVariableType += "                  <dimension lower = \"";
          sVariableType += rObject.m_VariableArray_Lower.ToString();
          sVariableType += "\" upper = \"";
          sVariableType += rObject.m_VariableArray_Upper.ToString();
          sVariableType += "\" />\n";
          sVariableType += "                    <baseType>\n";
        }
        if (rObject.m_VariableIsPointer)
        {
          sVariableType += "                              <pointer>\r\n                                        <baseType>\r\n";
        }
        if (rObject.m_lSubObjects.Count > 0)
        {
          // A type described by a sub-object is that sub-object's whole type element.
          sVariableType += ProcessVariableObjectType(rObject.m_lSubObjects[0]);
        }
        else
        {
          sVariableType += "                <";
          // A derived type is written as a derived element that names m_VariableType. Otherwise
          // m_VariableType is itself the element name, so it has to be a valid XML name such as
          // INT or BOOL.
          if (rObject.m_VariableIsDerrived)
          {
            sVariableType += "derived name = \"";
          }
          sVariableType += rObject.m_VariableType;
          if (rObject.m_VariableIsDerrived)
          {
            sVariableType += "\" ";
          }
          sVariableType += " />\n";
        }
        // The closing elements mirror the opening ones in reverse order, which keeps the nesting
        // well formed.
        if (rObject.m_VariableIsPointer)
        {
          sVariableType += "                                </baseType>\r\n                                      </pointer>\r\n";
        }
        if (rObject.m_VariableIsArray)
        {
          sVariableType += "                  </baseType>\n";
          sVariableType += "                </array>\n";
        }
        return sVariableType;
      }
    }

    /// <summary>
    /// Recursive writer for an SFC body. The body node sets rMaxId to one above the highest local
    /// id of its children, then writes each child. Each transition takes the next id from rMaxId
    /// for a helper input variable that holds its condition. For example, children with ids 0 to 6
    /// start rMaxId at 7, so three transitions take 7, 8 and 9. Other node types write nothing.
    /// </summary>
    protected string ProcessImplementationSFCObjectType(Object_S rObject, ref int rMaxId)
    {
      {
        string sImplementation = "";

        switch (rObject.m_Type)
        {
          case ObjectType_E.ObjectType_ImplementationSFC_e:
            {
              // Reset here, so the caller's start value is overwritten; ids below 0, such as the
              // default -1, never raise the maximum.
              rMaxId = 0;
              int i = 0;

              for (i = 0; i < rObject.m_lSubObjects.Count; i++)
              {
                if (rObject.m_lSubObjects[i].m_SFC_LocalId > rMaxId)
                {
                  rMaxId = rObject.m_lSubObjects[i].m_SFC_LocalId;
                }
              }
              // One past the highest id, so helper ids cannot collide with element ids; with no
              // children it becomes 1.
              rMaxId = rMaxId + 1;
              sImplementation += "              <SFC>\n";
              for (i = 0; i < rObject.m_lSubObjects.Count; i++)
              {
                // rMaxId is passed by reference, so each transition's increment is seen by the
                // next child.
                sImplementation += ProcessImplementationSFCObjectType(rObject.m_lSubObjects[i], ref rMaxId);
              }
              sImplementation += "              </SFC>\n";
              break;
            }
          case ObjectType_E.ObjectType_SFC_Step_e:
            {
              sImplementation += "                <step localId=\"";
              sImplementation += rObject.m_SFC_LocalId.ToString();
              // The initial flag is spliced in after the localId value, so the attribute order is
              // localId, initialStep, name.
              if (rObject.m_SFC_Step_IsInitial)
              {
                sImplementation += "\" initialStep=\"true";
              }
              sImplementation += "\" name=\"";
              sImplementation += rObject.m_Name;
              sImplementation += "\">\n";
              sImplementation += "                  <position x=\"0\" y=\"0\" />\n";
              // Written even when the list is empty, as for the Init step, which has no
              // predecessor.
              sImplementation += "                  <connectionPointIn>\n";
              int i = 0;
              for (i = 0; i < rObject.m_lSFC_ConnectionsIn.Count; i++)
              {
                sImplementation += "                    <connection refLocalId=\"";
                sImplementation += rObject.m_lSFC_ConnectionsIn[i].ToString();
                sImplementation += "\" />\n";
              }
              sImplementation += "                  </connectionPointIn>\n";
              sImplementation += "                  <connectionPointOut formalParameter=\"sfc\" />\n";
              // Vendor attribute block keyed by fixed GUIDs; it repeats the step name, the symbol
              // as an integer, and the main, entry and exit action names.
              sImplementation += "                  <addData>\r\n                            <data name = \"http://www.3s-software.com/plcopenxml/sfc/element\" handleUnknown=\"implementation\" >\r\n                                 <attributes xmlns = \"\" >\r\n                                    <attribute guid=\"38391c6d-6d4a-42f8-8ee7-9f45e5adafa8\" >";
              sImplementation += rObject.m_Name;
              sImplementation += "</attribute>\r\n                                <attribute guid=\"01580b27-6378-448b-8ecb-0e4b795b58d6\" > FALSE </attribute>\r\n                                <attribute guid=\"bc882c11-1e91-4dd8-a6b8-2075724ed18b\" > ";
              sImplementation += ((int)rObject.m_SFC_VariableSymbol).ToString();
              sImplementation += " </attribute>\r\n                                <attribute guid=\"6844a48e-46c2-4cc8-a185-a478f3b99cc0\" > FALSE </attribute>\r\n                                <attribute guid=\"62e1754b-7629-4e63-9cec-10ae0c536f1f\" > FALSE </attribute>\r\n                                <attribute guid=\"700a583f-b4d4-43e4-8c14-629c7cd3bec8\" >";
              sImplementation += rObject.m_SFC_Step_MainAction;
              sImplementation += "</attribute>\r\n                                <attribute guid=\"a6b08bd8-b696-47e3-9cbf-7408b61c9ff8\" >";
              sImplementation += rObject.m_SFC_Step_EntryAction;
              sImplementation += "</attribute>\r\n                                <attribute guid=\"a2621e18-7de3-4ea6-ae6d-89e9e0b7befd\" >";
              sImplementation += rObject.m_SFC_Step_ExitAction;
              sImplementation += "</attribute>\r\n                              </attributes>\r\n                            </data>\r\n                          </addData >\r\n";
              sImplementation += "                </step>\n";
              break;
            }
          case ObjectType_E.ObjectType_SFC_Transition_e:
            {
              // Each transition is written as two elements: an input variable with a fresh id that
              // carries the escaped condition, then the transition itself.
              sImplementation += "                <inVariable localId=\"";
              sImplementation += rMaxId.ToString();
              rMaxId = rMaxId + 1;
              sImplementation += "\" >\n";
              sImplementation += "                  <position x=\"0\" y=\"0\" />\n";
              sImplementation += "                  <connectionPointOut />\n";
              sImplementation += "                  <expression>";
              sImplementation += EncodeXml(rObject.m_SFC_Transition_Condition);
              sImplementation += "</expression>\n";
              sImplementation += "                </inVariable>\n";
              sImplementation += "                <transition localId=\"";
              sImplementation += rObject.m_SFC_LocalId.ToString();
              sImplementation += "\">\n";
              sImplementation += "                  <position x=\"0\" y=\"0\" />\n";
              sImplementation += "                  <connectionPointIn>\n";
              int i = 0;
              for (i = 0; i < rObject.m_lSFC_ConnectionsIn.Count; i++)
              {
                sImplementation += "                    <connection refLocalId=\"";
                sImplementation += rObject.m_lSFC_ConnectionsIn[i].ToString();
                sImplementation += "\" formalParameter=\"sfc\" />\n";
              }
              sImplementation += "                  </connectionPointIn>\n";
              sImplementation += "                  <condition>\r\n                            <connectionPointIn>\r\n                              <connection refLocalId = \"";
              // rMaxId has already been incremented, so one less is the id of the input variable
              // just written; the transition's condition references it.
              sImplementation += (rMaxId - 1).ToString();
              sImplementation += "\" />\r\n                            </connectionPointIn>\r\n                          </condition>\r\n";
              sImplementation += "                  <addData>\r\n                    <data name=\"http://www.3s-software.com/plcopenxml/sfc/element\" handleUnknown=\"implementation\" >\r\n                         <attributes xmlns=\"\" >\r\n                            <attribute guid=\"38391c6d-6d4a-42f8-8ee7-9f45e5adafa8\" >";
              sImplementation += rObject.m_SFC_Transition_Condition;
              sImplementation += "</attribute>\r\n                                <attribute guid=\"01580b27-6378-448b-8ecb-0e4b795b58d6\" > FALSE </attribute>\r\n                                <attribute guid=\"bc882c11-1e91-4dd8-a6b8-2075724ed18b\" > 4 </attribute>\r\n                                <attribute guid=\"62e1754b-7629-4e63-9cec-10ae0c536f1f\" > FALSE </attribute>\r\n                                <attribute guid=\"8294df19-5962-4dee-a874-1051dabb0e3e\" > 0 </attribute>\r\n                              </attributes >\r\n                            </data >\r\n                          </addData >\r\n";
              sImplementation += "                </transition>\n";
              break;
            }

          case ObjectType_E.ObjectType_SFC_JumpStep_e:
            {
              // Jump steps reference their target by name, not by local id.
              sImplementation += "                <jumpStep localId=\"";
              sImplementation += rObject.m_SFC_LocalId.ToString();
              sImplementation += "\" targetName=\"";
              sImplementation += rObject.m_SFC_JumpStep_Target;
              sImplementation += "\">\n";
              sImplementation += "                  <position x=\"0\" y=\"0\" />\n";
              sImplementation += "                  <connectionPointIn>\n";
              int i = 0;
              for (i = 0; i < rObject.m_lSFC_ConnectionsIn.Count; i++)
              {
                sImplementation += "                    <connection refLocalId=\"";
                sImplementation += rObject.m_lSFC_ConnectionsIn[i].ToString();
                sImplementation += "\" />\n";
              }
              sImplementation += "                  </connectionPointIn>\n";
              sImplementation += "                  <addData>\r\n                            <data name=\"http://www.3s-software.com/plcopenxml/sfc/element\" handleUnknown=\"implementation\" >\r\n                                 <attributes xmlns=\"\" >\r\n                                    <attribute guid=\"38391c6d-6d4a-42f8-8ee7-9f45e5adafa8\" >";
              sImplementation += rObject.m_SFC_JumpStep_Target;
              sImplementation += "</attribute>\r\n                                <attribute guid=\"01580b27-6378-448b-8ecb-0e4b795b58d6\" > FALSE </attribute>\r\n                               </attributes>\r\n                             </data>\r\n                           </addData>\r\n";
              sImplementation += "                </jumpStep>\n";
              break;
            }
          default:
            {
              break;
            }
        }
        return sImplementation;
      }
    }
    /// <summary>
    /// Emits output for one intermediate node. A function block adds a POU to m_lPOUs and a
    /// project-structure entry. Methods and actions add only a structure entry, because their XML
    /// is written inside the owning POU. Folders add a structure entry around their children. Other
    /// types add nothing, so a top-level entry left Undefined is skipped.
    /// </summary>
    protected void ProcessPLCopenObject(PLCopenObject_S rPLCopenObject)
    {
      switch (rPLCopenObject.m_Type)
      {
        case ObjectType_E.ObjectType_FunctionBlock_e:
          {
            {
              string sPou = "";
              {
                sPou += "      <pou name=\"";
                sPou += rPLCopenObject.m_Name;
                sPou += "\" pouType=\"functionBlock\">\n";
                sPou += "        <interface>\n";
                // m_Interface already holds the complete group sections built by ProcessObject.
                sPou += rPLCopenObject.m_Interface;
                if (rPLCopenObject.m_Documentation != "")
                {
                  sPou += "          <documentation>\n";
                  sPou += "            <xhtml xmlns=\"http://www.w3.org/1999/xhtml\">\n";
                  // The documentation was escaped when it was folded, so it is inserted without
                  // further encoding.
                  sPou += rPLCopenObject.m_Documentation;
                  sPou += "</xhtml>\n";
                  sPou += "          </documentation>\n";
                }

                // The access modifier goes inside the interface element.
                sPou += ProcessVisibilityPLCObject(rPLCopenObject);
                sPou += "        </interface>\n";
                int i = 0;
                sPou += "        <actions>\n";

                // Only Action children go into the actions section, in child order; methods follow
                // later in addData.
                for (i = 0; i < rPLCopenObject.m_lSubObjects.Count; i++)
                {
                  PLCopenObject_S rActionObject = rPLCopenObject.m_lSubObjects[i];
                  if (rActionObject.m_Type == ObjectType_E.ObjectType_Action_e)
                  {
                    sPou += ProcessActionPLCObject(rActionObject);
                  }
                }
                sPou += "        </actions>\n";
                sPou += "        <body>\n";
                // Unlike methods and actions, no SFC settings block follows this body.
                sPou += rPLCopenObject.m_Implementation;
                sPou += "        </body>\n";

                sPou += "        <addData>\n";

                for (i = 0; i < rPLCopenObject.m_lSubObjects.Count; i++)
                {
                  PLCopenObject_S rMethodObject = rPLCopenObject.m_lSubObjects[i];
                  if (rMethodObject.m_Type == ObjectType_E.ObjectType_Method_e)
                  {
                    sPou += ProcessMethodPLCObject(rMethodObject);
                  }
                }

                // The object id closes the POU's addData, after all methods.
                sPou += "          <data name=\"http://www.3s-software.com/plcopenxml/objectid\" handleUnknown=\"discard\">\r\n            <ObjectId>";
                sPou += rPLCopenObject.m_Guid;
                sPou += "</ObjectId>\r\n                  </data>\r\n";
                sPou += "        </addData>\n";

                sPou += "      </pou>\n";
                m_lPOUs.Add(sPou);
              }


              string sObject = "";

              {
                sObject += "        <Object Name=\"";
                sObject += rPLCopenObject.m_Name;
                sObject += "\" ObjectId=\"";
                sObject += rPLCopenObject.m_Guid;
                sObject += "\"";

                {
                  // Only method, action and folder children appear in the structure, nested under
                  // this entry.
                  List<PLCopenObject_S> lToParse = new List<PLCopenObject_S>();

                  for (int i = 0; i < rPLCopenObject.m_lSubObjects.Count; i++)
                  {
                    PLCopenObject_S rLocalObject = rPLCopenObject.m_lSubObjects[i];
                    if ((rLocalObject.m_Type == ObjectType_E.ObjectType_Method_e) ||
                        (rLocalObject.m_Type == ObjectType_E.ObjectType_Action_e) ||
                        (rLocalObject.m_Type == ObjectType_E.ObjectType_Folder_e)
                    )
                    {
                      lToParse.Add(rLocalObject);
                    }
                  }
                  // The opening line is added before recursing, so the children's lines fall
                  // between it and the closing line; with no such children, a self-closing element
                  // is written instead.
                  if (lToParse.Count > 0)
                  {
                    sObject += ">\n";
                    m_lObjects.Add(sObject);
                    for (int i = 0; i < lToParse.Count; i++)
                    {
                      // Recursing for a method or action adds only its structure line; a nested
                      // folder recurses further.
                      ProcessPLCopenObject(lToParse[i]);
                    }
                    sObject = "        </Object>\n";
                    m_lObjects.Add(sObject);
                  }
                  else
                  {
                    sObject += " />\n";
                    m_lObjects.Add(sObject);
                  }

                }
              }

              break;
            }
          }
        // The method's XML was written by ProcessMethodPLCObject as part of its function block;
        // only its structure line is added here.
        case ObjectType_E.ObjectType_Method_e:
          {
            {
              string sObject = "";
              {
                sObject += "        <Object Name=\"";
                sObject += rPLCopenObject.m_Name;
                sObject += "\" ObjectId=\"";
                sObject += rPLCopenObject.m_Guid;
                sObject += "\" />\n";
                m_lObjects.Add(sObject);
              }
            }
            break;
          }

        // As with methods, the action body sits in the function block's actions section, written
        // by ProcessActionPLCObject; only its structure line is added here.
        case ObjectType_E.ObjectType_Action_e:
          {
            {
              string sObject = "";


              {
                sObject += "        <Object Name=\"";
                sObject += rPLCopenObject.m_Name;
                sObject += "\" ObjectId=\"";
                sObject += rPLCopenObject.m_Guid;
                sObject += "\" />\n";
                m_lObjects.Add(sObject);
              }
            }
            break;
          }
        case ObjectType_E.ObjectType_Folder_e:
          {
            {
              string sObject = "";
              {
                sObject += "        <Folder Name=\"";
                sObject += rPLCopenObject.m_Name;
                sObject += "\"";

                {
                  List<PLCopenObject_S> lToParse = new List<PLCopenObject_S>();

                  for (int i = 0; i < rPLCopenObject.m_lSubObjects.Count; i++)
                  {
                    var rLocalObject = rPLCopenObject.m_lSubObjects[i];
                    // Folders also accept function blocks, which recursion turns into full POUs,
                    // so function blocks inside folders still reach m_lPOUs.
                    if ((rLocalObject.m_Type == ObjectType_E.ObjectType_FunctionBlock_e) ||
                        (rLocalObject.m_Type == ObjectType_E.ObjectType_Method_e) ||
                        (rLocalObject.m_Type == ObjectType_E.ObjectType_Action_e) ||
                        (rLocalObject.m_Type == ObjectType_E.ObjectType_Folder_e)
                    )
                    {
                      lToParse.Add(rLocalObject);
                    }
                  }
                  if (lToParse.Count > 0)
                  {
                    sObject += ">\n";
                    m_lObjects.Add(sObject);
                    for (int i = 0; i < lToParse.Count; i++)
                    {
                      ProcessPLCopenObject(lToParse[i]);
                    }
                    sObject = "        </Folder>\n";
                    m_lObjects.Add(sObject);
                  }
                  else
                  {
                    sObject += " />\n";
                    m_lObjects.Add(sObject);
                  }

                }

              }
            }
            break;
          }
        // These types only carry data for their owner and produce no output of their own.
        case ObjectType_E.ObjectType_Undefined_e:
        case ObjectType_E.ObjectType_VariableGroup_e:
        case ObjectType_E.ObjectType_Variable_e:
        case ObjectType_E.ObjectType_Documentation_e:
        case ObjectType_E.ObjectType_ImplementationST_e:
        case ObjectType_E.ObjectType_ImplementationSFC_e:
        case ObjectType_E.ObjectType_SFC_Step_e:
        case ObjectType_E.ObjectType_SFC_Transition_e:
        case ObjectType_E.ObjectType_SFC_JumpStep_e:
        default:
          {
            break;
          }
      }
    }

    /// <summary>
    /// Concatenates the m_Interface strings of the direct children in order; the node's own
    /// m_Interface is not included.
    /// </summary>
    protected string ProcessInterfacePLCObject(PLCopenObject_S rPLCopenObject)
    {
      {
        string sInterface = "";

        for (int i = 0; i < rPLCopenObject.m_lSubObjects.Count; i++)
        {
          sInterface += rPLCopenObject.m_lSubObjects[i].m_Interface;
        }

        return sInterface;
      }
    }
    /// <summary>
    /// Returns a vendor access-modifier data block for a defined visibility, or an empty string for
    /// Undefined or any unknown value.
    /// </summary>
    protected string ProcessVisibilityPLCObject(PLCopenObject_S rPLCopenObject)
    {
      {
        string sVisibility = "";
        switch (rPLCopenObject.m_Visibility)
        {
          case Visibility_E.Visibility_Public_e:
            {
              sVisibility += "          <addData>\r\n                    <data name=\"http://www.3s-software.com/plcopenxml/accessmodifiers\" handleUnknown=\"implementation\" >\r\n                         <AccessModifiers Public=\"true\" />\r\n                        </data>\r\n                      </addData>\r\n";
              break;
            }
          case Visibility_E.Visibility_Protected_e:
            {
              sVisibility += "          <addData>\r\n                    <data name=\"http://www.3s-software.com/plcopenxml/accessmodifiers\" handleUnknown=\"implementation\" >\r\n                         <AccessModifiers Protected=\"true\" />\r\n                        </data>\r\n                      </addData>\r\n";
              break;
            }
          case Visibility_E.Visibility_Private_e:
            {
              sVisibility += "          <addData>\r\n                    <data name=\"http://www.3s-software.com/plcopenxml/accessmodifiers\" handleUnknown=\"implementation\" >\r\n                         <AccessModifiers Private=\"true\" />\r\n                        </data>\r\n                      </addData>\r\n";
              break;
            }
          case Visibility_E.Visibility_Internal_e:
            {
              sVisibility += "          <addData>\r\n                    <data name=\"http://www.3s-software.com/plcopenxml/accessmodifiers\" handleUnknown=\"implementation\" >\r\n                         <AccessModifiers Internal=\"true\" />\r\n                        </data>\r\n                      </addData>\r\n";
              break;
            }
          case Visibility_E.Visibility_Final_e:
            {
              sVisibility += "          <addData>\r\n                    <data name=\"http://www.3s-software.com/plcopenxml/accessmodifiers\" handleUnknown=\"implementation\" >\r\n                         <AccessModifiers Final=\"true\" />\r\n                        </data>\r\n                      </addData>\r\n";
              break;
            }
          case Visibility_E.Visibility_Undefined_e:
          default:
            {
              break;
            }
        }
        return sVisibility;
      }
    }
    /// <summary>
    /// Writes a method as a vendor data element: name and object id, an interface with
    /// documentation and access modifier, the body, then SFC settings for an SFC body or an empty
    /// addData otherwise.
    /// </summary>
    protected string ProcessMethodPLCObject(PLCopenObject_S rPLCopenObject)
    {
      {
        string sMethod = "";
        sMethod += "          <data name=\"http://www.3s-software.com/plcopenxml/method\" handleUnknown=\"implementation\">\r\n            <Method name = \"";
        sMethod += rPLCopenObject.m_Name;
        sMethod += "\" ObjectId = \"";
        sMethod += rPLCopenObject.m_Guid;
        sMethod += "\" >\n";

        sMethod += "            <interface>\n";
        sMethod += rPLCopenObject.m_Interface;
        if (rPLCopenObject.m_Documentation != "")
        {
          sMethod += "              <documentation>\n";
          sMethod += "                <xhtml xmlns=\"http://www.w3.org/1999/xhtml\">\n";
          sMethod += rPLCopenObject.m_Documentation;
          sMethod += "</xhtml>\n";
          sMethod += "              </documentation>\n";
        }
        sMethod += ProcessVisibilityPLCObject(rPLCopenObject);
        sMethod += "            </interface>\n";
        sMethod += "            <body>\n";
        sMethod += rPLCopenObject.m_Implementation;
        sMethod += "            </body>\n";
        if (rPLCopenObject.m_ImplementationType == ImplementationType_E.ImplementationType_SFC_e)
        {
          sMethod += "            <addData>\r\n                    <data name=\"http://www.3s-software.com/plcopenxml/sfcsettings\" handleUnknown=\"implementation\" >\r\n                       <SFCSettings>\r\n                <LibTitle>IecSfc</LibTitle>\r\n                <LibCompany>System</LibCompany>\r\n                <LibVersion>3.4.2.0</LibVersion>\r\n                <LibNamespace>IecSfc</LibNamespace>\r\n                <CalcActiveTransOnly>false</CalcActiveTransOnly>\r\n                <UseDefaults>false</UseDefaults>\r\n                <Flags>\r\n                <EnableLimit Declare=\"true\" Use=\"false\" />\r\n";
          // With their own init and current step, the Init and CurrentStep flags are used rather
          // than declared; all other flags stay declared and unused.
          if (rPLCopenObject.m_SFC_OwnInitAndCurrentStep)
          {
            sMethod += "                <Init Declare=\"false\" Use = \"true\" />\n";
          }
          else
          {
            sMethod += "                <Init Declare=\"true\" Use = \"false\" />\n";
          }
          sMethod += "                <Reset Declare=\"true\" Use=\"false\" />\r\n                <QuitError Declare=\"true\" Use=\"false\" />\r\n                <Pause Declare=\"true\" Use=\"false\" />\r\n                <Error Declare=\"true\" Use=\"false\" />\r\n                <Trans Declare=\"true\" Use=\"false\" />\r\n                <ErrorStep Declare=\"true\" Use=\"false\" />\r\n                <ErrorPOU Declare=\"true\" Use=\"false\" />\r\n";
          if (rPLCopenObject.m_SFC_OwnInitAndCurrentStep)
          {
            sMethod += "                <CurrentStep Declare=\"false\" Use=\"true\" />\n";
          }
          else
          {
            sMethod += "                <CurrentStep Declare=\"true\" Use=\"false\" />\n";
          }
          sMethod += "                <Tip Declare=\"true\" Use=\"false\" />\r\n                <TipMode Declare=\"true\" Use=\"false\" />\r\n                <MaxFlags Declare=\"true\" Use=\"false\" />\r\n                <SFCErrorAnalyzation Declare=\"true\" Use=\"false\" />\r\n                <SFCErrorAnalyzationTable Declare=\"true\" Use=\"false\" />\r\n              </Flags>\r\n            </SFCSettings>\r\n          </data>\r\n        </addData>\r\n";
        }
        else
        {
          sMethod += "            <addData />\n";
        }

        sMethod += "          </Method>\n";
        sMethod += "        </data>\n";

        return sMethod;
      }
    }
    /// <summary>
    /// Writes an action element with a body and addData; actions carry no interface or visibility.
    /// The SFC settings use the same flag choices as methods, and the object id is always written
    /// last.
    /// </summary>
    protected string ProcessActionPLCObject(PLCopenObject_S rPLCopenObject)
    {
      {
        string sAction = "";
        sAction += "          <action name=\"";
        sAction += rPLCopenObject.m_Name;
        sAction += "\" >\n";
        sAction += "            <body>\n";
        sAction += rPLCopenObject.m_Implementation;
        sAction += "            </body>\n";
        sAction += "            <addData>\n";

        if (rPLCopenObject.m_ImplementationType == ImplementationType_E.ImplementationType_SFC_e)
        {
          sAction += "              <data name=\"http://www.3s-software.com/plcopenxml/sfcsettings\" handleUnknown=\"implementation\">\r\n                <SFCSettings>\r\n                  <LibTitle> IecSfc </LibTitle>\r\n                  <LibCompany> System </LibCompany>\r\n                  <LibVersion> 3.4.2.0 </LibVersion>\r\n                     <LibNamespace> IecSfc </LibNamespace>\r\n                     <CalcActiveTransOnly> false </CalcActiveTransOnly>\r\n                     <UseDefaults> false </UseDefaults>\r\n                     <Flags>\r\n                       <EnableLimit Declare=\"true\" Use=\"false\" />\r\n";
          if (rPLCopenObject.m_SFC_OwnInitAndCurrentStep)
          {
            sAction += "                <Init Declare=\"false\" Use = \"true\" />\n";
          }
          else
          {
            sAction += "                <Init Declare=\"true\" Use = \"false\" />\n";
          }
          sAction += "                       <Reset Declare=\"true\" Use=\"false\" />\r\n                       <QuitError Declare=\"true\" Use=\"false\" />\r\n                       <Pause Declare=\"true\" Use=\"false\" />\r\n                       <Error Declare=\"true\" Use=\"false\" />\r\n                       <Trans Declare=\"true\" Use=\"false\" />\r\n                       <ErrorStep Declare=\"true\" Use=\"false\" />\r\n                       <ErrorPOU Declare=\"true\" Use=\"false\" />\r\n";
          if (rPLCopenObject.m_SFC_OwnInitAndCurrentStep)
          {
            sAction += "                <CurrentStep Declare=\"false\" Use=\"true\" />\n";
          }
          else
          {
            sAction += "                <CurrentStep Declare=\"true\" Use=\"false\" />\n";
          }
          sAction += "                       <Tip Declare=\"true\" Use=\"false\" />\r\n                       <TipMode Declare=\"true\" Use=\"false\" />\r\n                       <MaxFlags Declare=\"true\" Use=\"false\" />\r\n                       <SFCErrorAnalyzation Declare=\"true\" Use=\"false\" />\r\n                       <SFCErrorAnalyzationTable Declare=\"true\" Use=\"false\" />\r\n                     </Flags>\r\n                   </SFCSettings>\r\n                 </data>\r\n";
        }
        sAction += "              <data name=\"http://www.3s-software.com/plcopenxml/objectid\" handleUnknown=\"discard\">\r\n                <ObjectId>";
        sAction += rPLCopenObject.m_Guid;
        sAction += "</ObjectId>\r\n                      </data>\r\n                    </addData>\r\n";

        sAction += "          </action>\n";

        return sAction;
      }
    }

  }
}

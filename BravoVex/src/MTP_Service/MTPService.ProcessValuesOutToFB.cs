/*
 * Rewrites the declaration and init-code texts of a generated function block so that its
 * process-value outputs, and the per-procedure pointer arrays that collect them, follow the new
 * user lists instead of the lists read from the temporary file. Old and new process values are
 * matched by m_Index, and procedure data by their dictionary key. With isFirstPass true it adds
 * and deletes entries, and it renames each surviving changed entry to a form carrying a "_____"
 * marker. With isFirstPass false it renames those marked forms to their final names and adds
 * process values that have a negative index. The marked names written by the first pass are what
 * the second pass searches for, so the second pass relies on the first having run on the same
 * inputs. All edits go through ObjectHelper, which rewrites the strings passed by reference.
 */
using BravoVex.Helper;
using static BravoVex.UserInterface.CreateMTPServiceForm;
using System;
using System.Collections.Generic;

namespace BravoVex.MTP_Service
{
	public partial class MTPService
	{
		protected void SetlMTPProcessValues_OutsToFB(ref string pouInterface, ref string pouStImplementation, ref string fbInitInterface, ref string fbInitImplementation,
		List<MTPProcessValues_Out_S> lMTPProcessValues_Outs_Old, // From *.tmp file
		List<MTPProcessValues_Out_S> lMTPProcessValues_Outs_New, // From User
		Dictionary<int, MTPProcedureData_S> dID2ProcedureData_Old, // From *.tmp file
		Dictionary<int, MTPProcedureData_S> dID2ProcedureData_New, // From User
		bool isFirstPass
		)
		{
			#region init outPars
			// Null outputs are turned into empty strings before any early return, so even when an
			// input list is null the caller gets back non-null strings that ObjectHelper can edit.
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
			#endregion init outPars

			// If any of the four inputs is null, the method stops here and leaves the
			// already-defaulted texts untouched.
			if (lMTPProcessValues_Outs_Old == null) { return; }
			if (lMTPProcessValues_Outs_New == null) { return; }
			if (dID2ProcedureData_Old == null) { return; }
			if (dID2ProcedureData_New == null) { return; }

			// Only new entries with a non-negative m_Index are mapped, because a negative index
			// marks a value that has no old counterpart (these are added in the second pass
			// below). If two entries share an index, the later one in the list wins.
			Dictionary<int, MTPProcessValues_Out_S> dIndex2MTPProcessValues_Out = new Dictionary<int, MTPProcessValues_Out_S>(); // Process-Values-OUT-Index -> Process-Values-OUT
			foreach (MTPProcessValues_Out_S pvo in lMTPProcessValues_Outs_New)
			{
				if (pvo.m_Index >= 0)
				{
					dIndex2MTPProcessValues_Out[pvo.m_Index] = pvo;
				}
			}

			// Collects every procedure-data index that is referenced by either process-value list
			// or is a key of either procedure dictionary.
			_3S.CoDeSys.Utilities.Set<int> pdIndexes = new _3S.CoDeSys.Utilities.Set<int>(); // Union of Old and New procedure-data-indexes

			// Key: Procedure-Data-Index; Value: Frequency that the procedure-data is assigned to a variable in old process-values-list, e.g. in one procedure data are two process-values 
			Dictionary<int, int> dOldIndex2Frequency = new Dictionary<int, int>();
			// These counts include procedure IDs that have no entry in the old dictionary. They
			// are used only to compare old and new usage in the final procedure-data loop.
			foreach (MTPProcessValues_Out_S o in lMTPProcessValues_Outs_Old)
			{
				foreach (int i in o.m_lProcedureIDs)
				{
					pdIndexes.Add(i);
					if (!dOldIndex2Frequency.ContainsKey(i))
					{
						dOldIndex2Frequency[i] = 0;
					}
					dOldIndex2Frequency[i] += 1;
				}
			}
			// Key: Procedure-Data-Index; Value: Frequency that the procedure-data is assigned to a variable in new process-values-list, e.g. in one procedure data are two process-values 
			Dictionary<int, int> dNewIndex2Frequency = new Dictionary<int, int>();
			foreach (MTPProcessValues_Out_S n in lMTPProcessValues_Outs_New)
			{
				foreach (int i in n.m_lProcedureIDs)
				{
					pdIndexes.Add(i);
					if (!dNewIndex2Frequency.ContainsKey(i))
					{
						dNewIndex2Frequency[i] = 0;
					}
					dNewIndex2Frequency[i] += 1;
				}
			}


			// Adding the dictionary keys as well means that procedure data used by no process
			// value still gets a zero count below.
			foreach (KeyValuePair<int, MTPProcedureData_S> kvp in dID2ProcedureData_Old)
			{
				if (!pdIndexes.Contains(kvp.Key))
				{
					pdIndexes.Add(kvp.Key);
				}
			}
			foreach (KeyValuePair<int, MTPProcedureData_S> kvp in dID2ProcedureData_New)
			{
				if (!pdIndexes.Contains(kvp.Key))
				{
					pdIndexes.Add(kvp.Key);
				}
			}
			// After this loop, both frequency maps hold a key for every index in pdIndexes. This
			// is why the direct lookups in the final loop cannot miss for any key of
			// dID2ProcedureData_Old.
			foreach (int i in pdIndexes)
			{
				if (!dOldIndex2Frequency.ContainsKey(i))
				{
					dOldIndex2Frequency[i] = 0;
				}
				if (!dNewIndex2Frequency.ContainsKey(i))
				{
					dNewIndex2Frequency[i] = 0;
				}
			}

			if (isFirstPass)
			{

				#region Process Values OUT Settings
				// Declares the block-wide array of pointers to all output process values. Its
				// upper bound is the new count minus one, so 3 entries give "ARRAY[0..2] OF
				// POINTER TO Festopatoolkit.IndicatorElement;", and an empty list falls back to
				// "ARRAY[0..0]".
				ObjectHelper.POU_VariableDeclaration_S processValuesOutArray = new ObjectHelper.POU_VariableDeclaration_S();
				processValuesOutArray.m_Name = "_processValuesOut";
				processValuesOutArray.m_Attribute = "'symbol' := 'none'";
				processValuesOutArray.m_Type = "ARRAY[0..";
				if (lMTPProcessValues_Outs_New.Count > 0)
				{
					processValuesOutArray.m_Type += (lMTPProcessValues_Outs_New.Count - 1).ToString();
				}
				else
				{
					processValuesOutArray.m_Type += "0";
				}
				processValuesOutArray.m_Type += "] OF POINTER TO Festopatoolkit.IndicatorElement;";

				// The array and its initProcessValueOutList call exist only while the list is
				// non-empty. Going from empty to non-empty adds both, going from non-empty to
				// empty removes both, and any other change in count only resizes the array.
				if (lMTPProcessValues_Outs_Old.Count == 0 && lMTPProcessValues_Outs_New.Count > 0)
				{
					// Add Variable
					ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, processValuesOutArray, "VAR", (int)ObjectHelper.VarSortType_E.InitlistProcessValueOuts, true);

					// Add Extra FB Init Code
					fbInitImplementation += "initProcessValueOutList(ADR(_processValuesOut));\n";
				}

				else if (lMTPProcessValues_Outs_Old.Count > 0 && lMTPProcessValues_Outs_New.Count == 0)
				{
					// Delete Variable
					ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, processValuesOutArray, true);

					// Delete in Input Variable
					ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, processValuesOutArray, true);

					// Delete Extra FB Init Code
					ObjectHelper.POU_ImplementationElement_S fbInitCode = new ObjectHelper.POU_ImplementationElement_S();
					fbInitCode.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
					fbInitCode.m_Method = "initProcessValueOutList";
					fbInitCode.m_Parameter = "ADR(_processValuesOut)";
					ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, fbInitCode);
				}

				else if (lMTPProcessValues_Outs_Old.Count != lMTPProcessValues_Outs_New.Count)
				{
					// Both counts are non-zero but differ. The declaration built above, carrying
					// the new bound, is passed as both the old and the new argument.
					ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, processValuesOutArray, processValuesOutArray, true);
				}
				#endregion Process Values OUT Settings

			}

			if (isFirstPass)
			{
				// An old value with a non-negative index that is missing from the new index map
				// has been removed by the user. Its variable, its input parameter, its THIS^
				// reference assignment, its assignProcessValueOut call and each procedure's
				// assignProcessValueOut call for it are all deleted.
				foreach (MTPProcessValues_Out_S o in lMTPProcessValues_Outs_Old)
				{
					if (o.m_Index >= 0 && !dIndex2MTPProcessValues_Out.ContainsKey(o.m_Index))
					{
						ObjectHelper.POU_VariableDeclaration_S oV = ConvertMTPProcessValues_Out(o);

						// Delete Variable
						ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, oV, false);

						// Delete in Input Variable
						ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, oV, false);

						// Delete in Init-Code
						ObjectHelper.POU_ImplementationElement_S icI = new ObjectHelper.POU_ImplementationElement_S();
						icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
						icI.m_LeftSide = "THIS^." + o.m_Name;
						icI.m_RightSide = o.m_Name;
						ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, icI);
						icI = new ObjectHelper.POU_ImplementationElement_S();
						icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
						icI.m_Method = "assignProcessValueOut";
						icI.m_Parameter = "ADR(" + o.m_Name + ")";
						ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, icI);

						// Delete in Init-Code
						foreach (int pdI in o.m_lProcedureIDs)
						{
							// Procedure IDs without an entry in the old dictionary are skipped,
							// because the code needs the old procedure name to build the call it
							// removes.
							if (dID2ProcedureData_Old.ContainsKey(pdI))
							{
								MTPProcedureData_S pd = dID2ProcedureData_Old[pdI];

								icI = new ObjectHelper.POU_ImplementationElement_S();
								icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								icI.m_Method = pd.m_Name + ".assignProcessValueOut";
								icI.m_Parameter = "ADR(" + o.m_Name + ")";
								ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, icI);
							}
						}
					}
				}
			}

			// Unlike dNewIndex2Frequency, this count only includes procedure IDs that exist in the
			// new dictionary. It sets the upper bound of each procedure's pointer array, for
			// example 2 uses of P1 give "_P1_ProcessValueOut" with "ARRAY[0..1]".
			Dictionary<int, int> dProcedureIndex2FrequencyNEW = new Dictionary<int, int>();// Procedure-Data-Index -> useCount
			foreach (MTPProcessValues_Out_S o in lMTPProcessValues_Outs_New)
			{
				foreach (int pdI in o.m_lProcedureIDs)
				{
					if (dID2ProcedureData_New.ContainsKey(pdI))
					{
						if (!dProcedureIndex2FrequencyNEW.ContainsKey(pdI))
						{
							dProcedureIndex2FrequencyNEW[pdI] = 0;
						}
						dProcedureIndex2FrequencyNEW[pdI] += 1;
					}
				}
			}

			if (isFirstPass)
			{
				// Procedure data that is new and used by at least one new process value gets its
				// pointer array and a P.initProcessValueOutList call with the array's address. New
				// procedure data that no process value uses gets nothing.
				foreach (KeyValuePair<int, MTPProcedureData_S> kvp in dID2ProcedureData_New)
				{
					if (!dID2ProcedureData_Old.ContainsKey(kvp.Key))
					{
						if (dProcedureIndex2FrequencyNEW.ContainsKey(kvp.Key))
						{
							// Add Variable
							ObjectHelper.POU_VariableDeclaration_S ioV = new ObjectHelper.POU_VariableDeclaration_S();
							ioV.m_Name = "_" + kvp.Value.m_Name + "_ProcessValueOut";
							ioV.m_Attribute = "'symbol' := 'none'";
							ioV.m_Type = "ARRAY[0..";
							if (dProcedureIndex2FrequencyNEW.ContainsKey(kvp.Key) && dProcedureIndex2FrequencyNEW[kvp.Key] > 0)
							{
								ioV.m_Type += (dProcedureIndex2FrequencyNEW[kvp.Key] - 1).ToString();
							}
							else
							{
								ioV.m_Type += "0";
							}
							ioV.m_Type += "] OF POINTER TO Festopatoolkit.IndicatorElement";
							ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, ioV, "VAR", (int)ObjectHelper.VarSortType_E.OutlistProcedure, true);

							// Add Init-Code
							ObjectHelper.POU_ImplementationElement_S icI = new ObjectHelper.POU_ImplementationElement_S();
							icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
							icI.m_Method = kvp.Value.m_Name + ".initProcessValueOutList";
							icI.m_Parameter = "ADR(_" + kvp.Value.m_Name + "_ProcessValueOut)";
							ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, icI);
						}

					}
				}
			}

			// Handles values present in both lists. A value whose converted declaration changed is
			// renamed in two steps: on the first pass from its old name to that name plus "_____",
			// keeping the old type, and on the second pass from that marked name to the new name
			// and declaration.
			foreach (MTPProcessValues_Out_S o in lMTPProcessValues_Outs_Old)
			{
				if (o.m_Index >= 0 && dIndex2MTPProcessValues_Out.ContainsKey(o.m_Index))
				{

					// Edit Variable
					ObjectHelper.POU_VariableDeclaration_S oV_Old = ConvertMTPProcessValues_Out(o);
					ObjectHelper.POU_VariableDeclaration_S oV_New = ConvertMTPProcessValues_Out(dIndex2MTPProcessValues_Out[o.m_Index]);
					if (!oV_Old.Equals(oV_New))
					{
						if (isFirstPass)
						{
							// A fresh conversion is used as the replacement, so oV_Old still holds
							// the unmarked name to search for.
							ObjectHelper.POU_VariableDeclaration_S oV_Temp = ConvertMTPProcessValues_Out(o);
							oV_Temp.m_Name += "_____";
							// Edit Variable
							ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, oV_Old, oV_Temp, true);

							// Edit in Input Variable
							ObjectHelper.EditPOU_VariableDeclaration(ref fbInitInterface, oV_Old, oV_Temp, true);

							// Edit Extra FB Init Code
							ObjectHelper.POU_ImplementationElement_S icI = new ObjectHelper.POU_ImplementationElement_S();
							icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
							icI.m_LeftSide = "THIS^." + o.m_Name;
							icI.m_RightSide = o.m_Name;
							ObjectHelper.POU_ImplementationElement_S icO = new ObjectHelper.POU_ImplementationElement_S();
							icO.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
							icO.m_LeftSide = "THIS^." + o.m_Name + "_____";
							icO.m_RightSide = o.m_Name + "_____";
							ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, icI, icO);
							icI = new ObjectHelper.POU_ImplementationElement_S();
							icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
							icI.m_Method = "assignProcessValueOut";
							icI.m_Parameter = "ADR(" + o.m_Name + ")";
							icO = new ObjectHelper.POU_ImplementationElement_S();
							icO.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
							icO.m_Method = "assignProcessValueOut";
							icO.m_Parameter = "ADR(" + o.m_Name + "_____)";
							ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, icI, icO);
						}
						else
						{
							// Marking oV_Old reproduces the name written by the first pass, so the
							// search matches the temporary entry instead of the original.
							oV_Old.m_Name += "_____";
							// Edit Variable
							ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, oV_Old, oV_New, true);

							// Edit in Input Variable
							ObjectHelper.EditPOU_VariableDeclaration(ref fbInitInterface, oV_Old, oV_New, true);

							// Edit Extra FB Init Code
							ObjectHelper.POU_ImplementationElement_S icI = new ObjectHelper.POU_ImplementationElement_S();
							icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
							icI.m_LeftSide = "THIS^." + o.m_Name + "_____";
							icI.m_RightSide = o.m_Name + "_____";
							ObjectHelper.POU_ImplementationElement_S icO = new ObjectHelper.POU_ImplementationElement_S();
							icO.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
							icO.m_LeftSide = "THIS^." + dIndex2MTPProcessValues_Out[o.m_Index].m_Name;
							icO.m_RightSide = dIndex2MTPProcessValues_Out[o.m_Index].m_Name;
							ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, icI, icO);
							icI = new ObjectHelper.POU_ImplementationElement_S();
							icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
							icI.m_Method = "assignProcessValueOut";
							icI.m_Parameter = "ADR(" + o.m_Name + "_____)";
							icO = new ObjectHelper.POU_ImplementationElement_S();
							icO.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
							icO.m_Method = "assignProcessValueOut";
							icO.m_Parameter = "ADR(" + dIndex2MTPProcessValues_Out[o.m_Index].m_Name + ")";
							ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, icI, icO);
						}

					}


					// n is the user's new version of the same value. Each old procedure link is
					// either removed or carried through the same two-step rename as the variable
					// itself.
					MTPProcessValues_Out_S n = dIndex2MTPProcessValues_Out[o.m_Index];

					foreach (int pdI in o.m_lProcedureIDs)
					{
						if (dID2ProcedureData_Old.ContainsKey(pdI))
						{
							MTPProcedureData_S pd = dID2ProcedureData_Old[pdI];

							// The link is dropped if the new value no longer lists this procedure,
							// or if the procedure data itself no longer exists. Only the first
							// pass deletes the call, so the second pass has nothing left to do
							// here.
							if (!n.m_lProcedureIDs.Contains(pdI) || !dID2ProcedureData_New.ContainsKey(pdI)) // REMOVE PROCEDURE-DATA-OUT
							{
								if (isFirstPass)
								{
									// Delete Init-Code
									ObjectHelper.POU_ImplementationElement_S icI = new ObjectHelper.POU_ImplementationElement_S();
									icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
									icI.m_Method = pd.m_Name + ".assignProcessValueOut";
									icI.m_Parameter = "ADR(" + o.m_Name + ")";
									ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, icI);
								}

							}
							else if (isFirstPass)
							{
								// First pass: both the procedure's initProcessValueOutList call
								// and its assignProcessValueOut call are moved to the "_____"
								// forms, whether or not any name changed. This keeps the second
								// pass's search pattern uniform.
								MTPProcedureData_S pn = dID2ProcedureData_New[pdI];

								ObjectHelper.POU_ImplementationElement_S iO_Old = new ObjectHelper.POU_ImplementationElement_S();
								iO_Old.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								iO_Old.m_Method = pd.m_Name + ".initProcessValueOutList";
								iO_Old.m_Parameter = "ADR(_" + pd.m_Name + "_ProcessValueOut)";
								ObjectHelper.POU_ImplementationElement_S iO_New = new ObjectHelper.POU_ImplementationElement_S();
								iO_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								iO_New.m_Method = pd.m_Name + "_____.initProcessValueOutList";
								iO_New.m_Parameter = "ADR(_" + pd.m_Name + "_ProcessValueOut_____)";
								ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, iO_Old, iO_New);


								ObjectHelper.POU_ImplementationElement_S iI_Old = new ObjectHelper.POU_ImplementationElement_S();
								iI_Old.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								iI_Old.m_Method = pd.m_Name + ".assignProcessValueOut";
								iI_Old.m_Parameter = "ADR(" + o.m_Name + ")";
								ObjectHelper.POU_ImplementationElement_S iI_New = new ObjectHelper.POU_ImplementationElement_S();
								iI_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								iI_New.m_Method = pd.m_Name + "_____.assignProcessValueOut";
								iI_New.m_Parameter = "ADR(" + o.m_Name + "_____)";
								ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, iI_Old, iI_New);
							}
							else
							{
								// Second pass: the marked calls get their final form, using the
								// new procedure name and the new process-value name. For example,
								// "P_____.assignProcessValueOut(ADR(V_____))" becomes
								// "Q.assignProcessValueOut(ADR(W))".
								MTPProcedureData_S pn = dID2ProcedureData_New[pdI];

								ObjectHelper.POU_ImplementationElement_S iO_Old = new ObjectHelper.POU_ImplementationElement_S();
								iO_Old.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								iO_Old.m_Method = pd.m_Name + "_____.initProcessValueOutList";
								iO_Old.m_Parameter = "ADR(_" + pd.m_Name + "_ProcessValueOut_____)";
								ObjectHelper.POU_ImplementationElement_S iO_New = new ObjectHelper.POU_ImplementationElement_S();
								iO_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								iO_New.m_Method = pn.m_Name + ".initProcessValueOutList";
								iO_New.m_Parameter = "ADR(_" + pn.m_Name + "_ProcessValueOut)";
								ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, iO_Old, iO_New);


								ObjectHelper.POU_ImplementationElement_S iI_Old = new ObjectHelper.POU_ImplementationElement_S();
								iI_Old.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								iI_Old.m_Method = pd.m_Name + "_____.assignProcessValueOut";
								iI_Old.m_Parameter = "ADR(" + o.m_Name + "_____)";
								ObjectHelper.POU_ImplementationElement_S iI_New = new ObjectHelper.POU_ImplementationElement_S();
								iI_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								iI_New.m_Method = pn.m_Name + ".assignProcessValueOut";
								iI_New.m_Parameter = "ADR(" + dIndex2MTPProcessValues_Out[o.m_Index].m_Name + ")";
								ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, iI_Old, iI_New);
							}


						} // ELSE: Procedure Data not in Old List
					} // FOREACH: Procedure Data in Procedure old


					// Procedure links that exist only in the new value are added on the second
					// pass, after the first pass has finished renaming the existing calls.
					if (!isFirstPass)
					{

						foreach (int pdI in n.m_lProcedureIDs)
						{
							if (dID2ProcedureData_New.ContainsKey(pdI) && !o.m_lProcedureIDs.Contains(pdI))
							{
								MTPProcedureData_S pd = dID2ProcedureData_New[pdI];
								// Add Init-Code
								ObjectHelper.POU_ImplementationElement_S icI = new ObjectHelper.POU_ImplementationElement_S();
								icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								icI.m_Method = pd.m_Name + ".assignProcessValueOut";
								icI.m_Parameter = "ADR(" + n.m_Name + ")";
								ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, icI);
							}
						}
					}

				}
			}
			// New values with a negative index are added only on the second pass. Each one gets a
			// VAR declaration, a VAR_INPUT in the init interface, a THIS^ reference assignment, an
			// assignProcessValueOut call and one assignProcessValueOut call per procedure that
			// exists in the new dictionary.
			if (!isFirstPass)
			{

				foreach (MTPProcessValues_Out_S n in lMTPProcessValues_Outs_New)
				{
					if (n.m_Index < 0)
					{
						ObjectHelper.POU_VariableDeclaration_S oVN = ConvertMTPProcessValues_Out(n);
						// Add Variable
						ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, oVN, "VAR", (int)ObjectHelper.VarSortType_E.Procedures, true);

						// Add in Input Variable
						ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface, oVN, "VAR_INPUT", (int)ObjectHelper.VarSortType_E.InOperationModes, true);

						// Add Init-Code
						ObjectHelper.POU_ImplementationElement_S icI = new ObjectHelper.POU_ImplementationElement_S();
						icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
						icI.m_LeftSide = "THIS^." + n.m_Name;
						icI.m_RightSide = n.m_Name;
						ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, icI);
						icI = new ObjectHelper.POU_ImplementationElement_S();
						icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
						icI.m_Method = "assignProcessValueOut";
						icI.m_Parameter = "ADR(" + n.m_Name + ")";
						ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, icI);

						foreach (int pdI in n.m_lProcedureIDs)
						{
							if (dID2ProcedureData_New.ContainsKey(pdI))
							{
								MTPProcedureData_S pd = dID2ProcedureData_New[pdI];
								// Add Init-Code
								icI = new ObjectHelper.POU_ImplementationElement_S();
								icI.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
								icI.m_Method = pd.m_Name + ".assignProcessValueOut";
								icI.m_Parameter = "ADR(" + n.m_Name + ")";
								ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, icI);
							}
						}
					} // ELSE: Already added where already process values where in the list.
				}
			}

			// Reconciles each old procedure's pointer array. Every branch below is decided from
			// the usage counts, and only the final edit branch acts in both passes.
			foreach (KeyValuePair<int, MTPProcedureData_S> kvp in dID2ProcedureData_Old)
			{
				if (!dID2ProcedureData_New.ContainsKey(kvp.Key))
				{
					// The procedure data was deleted, so its array variable and its
					// initProcessValueOutList call are removed.
					if (isFirstPass)
					{
						// Remove-Variable
						ObjectHelper.POU_VariableDeclaration_S rv = new ObjectHelper.POU_VariableDeclaration_S();
						rv.m_Name = "_" + kvp.Value.m_Name + "_ProcessValueOut";
						ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, rv, true);

						// Remove in Input Variable
						ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, rv, true);

						// Remove Extra FB Init Code
						ObjectHelper.POU_ImplementationElement_S fbInitCode = new ObjectHelper.POU_ImplementationElement_S();
						fbInitCode.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
						fbInitCode.m_Method = kvp.Value.m_Name + ".initProcessValueOutList";
						fbInitCode.m_Parameter = "ADR(_" + kvp.Value.m_Name + "_ProcessValueOut)";
						ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, fbInitCode);
					}
				}
				else if (dOldIndex2Frequency[kvp.Key] == 0 && dNewIndex2Frequency[kvp.Key] > 0 && dID2ProcedureData_New.ContainsKey(kvp.Key))
				{
					if (isFirstPass)
					{
						// Add Variable
						MTPProcedureData_S pn = dID2ProcedureData_New[kvp.Key];
						ObjectHelper.POU_VariableDeclaration_S nv = new ObjectHelper.POU_VariableDeclaration_S();
						nv.m_Name = "_" + pn.m_Name + "_ProcessValueOut";
						nv.m_Attribute = "'symbol' := 'none'";
						nv.m_Type = "ARRAY[0..";
						if (dProcedureIndex2FrequencyNEW.ContainsKey(kvp.Key) && dProcedureIndex2FrequencyNEW[kvp.Key] > 0)
						{
							nv.m_Type += (dProcedureIndex2FrequencyNEW[kvp.Key] - 1).ToString();
						}
						else
						{
							nv.m_Type += "0";
						}
						nv.m_Type += "] OF POINTER TO IndicatorElement";
						ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, nv, "VAR", (int)ObjectHelper.VarSortType_E.OutlistProcedure, true);


						// Add Init-Code
						ObjectHelper.POU_ImplementationElement_S fbInitCode = new ObjectHelper.POU_ImplementationElement_S();
						fbInitCode.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
						fbInitCode.m_Method = pn.m_Name + ".initProcessValueOutList";
						fbInitCode.m_Parameter = "ADR(_" + pn.m_Name + "_ProcessValueOut)";
						ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, fbInitCode);
					}
				}
				else if (dOldIndex2Frequency[kvp.Key] > 0 && dNewIndex2Frequency[kvp.Key] == 0)
				{
					if (isFirstPass)
					{
						// remove-Variable
						ObjectHelper.POU_VariableDeclaration_S rv = new ObjectHelper.POU_VariableDeclaration_S();
						rv.m_Name = "_" + kvp.Value.m_Name + "_ProcessValueOut";
						ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, rv, true);

						// remove in Input Variable
						ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, rv, true);

						// Remove Extra FB Init Code
						ObjectHelper.POU_ImplementationElement_S fbInitCode = new ObjectHelper.POU_ImplementationElement_S();
						fbInitCode.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
						fbInitCode.m_Method = kvp.Value.m_Name + ".initProcessValueOutList";
						fbInitCode.m_Parameter = "ADR(_" + kvp.Value.m_Name + "_ProcessValueOut)";
						ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, fbInitCode);
					}
				}
				else
				{
					// This branch covers procedures used in both lists and procedures unused in
					// both. The first pass inserts "_____" before "_ProcessValueOut", giving
					// "_P______ProcessValueOut" with the new bound. The second pass renames that
					// marked name to the new procedure's "_Q_ProcessValueOut".
					if (isFirstPass)
					{
						// Edit-Variable
						ObjectHelper.POU_VariableDeclaration_S rv = new ObjectHelper.POU_VariableDeclaration_S();
						rv.m_Name = "_" + kvp.Value.m_Name + "_ProcessValueOut";
						ObjectHelper.POU_VariableDeclaration_S nv = new ObjectHelper.POU_VariableDeclaration_S();
						nv.m_Name = "_" + kvp.Value.m_Name + "______ProcessValueOut";
						nv.m_Attribute = "'symbol' := 'none'";
						nv.m_Type = "ARRAY[0..";
						if (dProcedureIndex2FrequencyNEW.ContainsKey(kvp.Key) && dProcedureIndex2FrequencyNEW[kvp.Key] > 0)
						{
							nv.m_Type += (dProcedureIndex2FrequencyNEW[kvp.Key] - 1).ToString();
						}
						else
						{
							nv.m_Type += "0";
						}
						nv.m_Type += "] OF POINTER TO IndicatorElement";
						ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, rv, nv, true);
					}
					else
					{
						// Edit-Variable
						MTPProcedureData_S pn = dID2ProcedureData_New[kvp.Key];
						ObjectHelper.POU_VariableDeclaration_S rv = new ObjectHelper.POU_VariableDeclaration_S();
						rv.m_Name = "_" + kvp.Value.m_Name + "______ProcessValueOut";
						ObjectHelper.POU_VariableDeclaration_S nv = new ObjectHelper.POU_VariableDeclaration_S();
						nv.m_Name = "_" + pn.m_Name + "_ProcessValueOut";
						nv.m_Attribute = "'symbol' := 'none'";
						nv.m_Type = "ARRAY[0..";
						if (dProcedureIndex2FrequencyNEW.ContainsKey(kvp.Key) && dProcedureIndex2FrequencyNEW[kvp.Key] > 0)
						{
							nv.m_Type += (dProcedureIndex2FrequencyNEW[kvp.Key] - 1).ToString();
						}
						else
						{
							nv.m_Type += "0";
						}
						nv.m_Type += "] OF POINTER TO IndicatorElement";
						ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, rv, nv, true);
					}
				}
			}
		}
	}
}

/*
 * Collects inheritance data for function blocks and interfaces, edits Structured Text statements
 * as plain text, and offers small object-manager lookups and conversions. GetAllFB_Inherits reads
 * every open project plus a serialized list, then calls ParseFB_Inherits once per entry to fill
 * each entry's transitive ancestors and each ancestor's list of descendants.
 * ParseForPOU_ImplementationElements splits implementation text into assignment, call and REF=
 * elements. BuildPOU_ImplementationElement turns an element back into one text line, and the
 * matching regex builder lets Edit and Delete find that statement again despite spacing
 * differences. The Set methods open an object for modification and always hand it back through
 * SetObject in a finally block.
 */
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.MethodObject;
using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.VarDeclObject;
using _3S.CoDeSys.VisualObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.Serialization;


namespace BravoVex.Helper
{
	internal partial class ObjectHelper
	{
		/// <summary>
		/// Returns a case-insensitive map from name to every entry with that name, because the same
		/// name can come from several projects or from the serialized list. Each of the three
		/// stages has its own try block, so a failure in one stage keeps whatever the earlier
		/// stages produced.
		/// </summary>
		public static Dictionary<string, List<FB_Inherits_S>> GetAllFB_Inherits()
		{
			List<FB_Inherits_S> lFB_Inherits_S = new List<FB_Inherits_S>();
			FB_Inherits_S cFB_Inherits_S = new FB_Inherits_S();

			try
			{
				foreach(IProject project in ((IEngine)APEnvironment.Engine).Projects.Projects)
				{
					int projectHandle = project.Handle;

					Guid[] aGuid = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
					if(aGuid != null)
					{
						foreach(Guid objectGuid in aGuid)
						{
							IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
							cFB_Inherits_S = new FB_Inherits_S();

							// Only POU and interface objects are read; every other object type is
							// skipped before the name check.
							if(typeof(_3S.CoDeSys.POUObject.IPOUObject).IsAssignableFrom(metaObject.ObjectType))
							{
								GetPOU_FB_NameAndExtendsImplements(projectHandle, objectGuid, ref cFB_Inherits_S.m_Name, ref cFB_Inherits_S.m_Extends, ref cFB_Inherits_S.m_lImplements);
							}
							else if(typeof(_3S.CoDeSys.InterfaceObject.IInterfaceObject).IsAssignableFrom(metaObject.ObjectType))
							{
								GetInterface_NameAndExtendsImplements(projectHandle, objectGuid, ref cFB_Inherits_S.m_Name, ref cFB_Inherits_S.m_Extends, ref cFB_Inherits_S.m_lImplements);
							}
							else
							{
								continue;
							}
							// Entries whose helper left the name empty are dropped here.
							if(!string.IsNullOrEmpty(cFB_Inherits_S.m_Name))
							{
								lFB_Inherits_S.Add(cFB_Inherits_S);
							}
						}
					}
				}
			}
			catch(Exception)
			{

			}

			// Appends entries deserialized with DataContractSerializer from the string
			// GetPAToolkitInherits returns; if that string cannot be read, the project entries are
			// kept on their own.
			try
			{
				Stream xStream = GenerateStreamFromString(GetPAToolkitInherits());
				DataContractSerializer dataContractSerializer = new DataContractSerializer(typeof(List<FB_Inherits_S>));
				using(xStream)
				{
					List<FB_Inherits_S> lFB_Inherits_S_PAToolkit = (List<FB_Inherits_S>)dataContractSerializer.ReadObject(xStream);
					if(lFB_Inherits_S_PAToolkit != null)
					{
						lFB_Inherits_S.AddRange(lFB_Inherits_S_PAToolkit);
					}
				}
			}
			catch(Exception)
			{

			}

			Dictionary<string, List<FB_Inherits_S>> mName2Inherits = new Dictionary<string, List<FB_Inherits_S>>(StringComparer.InvariantCultureIgnoreCase);
			try
			{
				foreach(FB_Inherits_S fb_FB_Inherits_S in lFB_Inherits_S)
				{
					if(!mName2Inherits.ContainsKey(fb_FB_Inherits_S.m_Name))
					{
						mName2Inherits[fb_FB_Inherits_S.m_Name] = new List<FB_Inherits_S>();
					}
					if(!string.IsNullOrEmpty(fb_FB_Inherits_S.m_Name))
					{
						mName2Inherits[fb_FB_Inherits_S.m_Name].Add(fb_FB_Inherits_S);
					}
				}

				// Resolving runs only after the map holds every name, so each lookup by an extends
				// or implements name can reach its entries.
				foreach(FB_Inherits_S fb_FB_Inherits_S in lFB_Inherits_S)
				{
					ParseFB_Inherits(fb_FB_Inherits_S, fb_FB_Inherits_S, mName2Inherits);
				}
			}
			catch(Exception)
			{

			}
			return mName2Inherits;
		}

		/// <summary>
		/// Walks upward from search and records every ancestor in start.m_lInherits, while adding
		/// start.m_Name to each ancestor entry's m_lParentOf. Example: A extends B and B extends C.
		/// Starting at A, B is added and B's entry gets A as a child. The walk then moves to B,
		/// adds C, and C's entry also gets A. A name already in m_lInherits is not followed again,
		/// which stops the walk on cycles and on repeated paths.
		/// </summary>
		public static void ParseFB_Inherits(FB_Inherits_S start, FB_Inherits_S search, Dictionary<string, List<FB_Inherits_S>> mName2Inherits)
		{
			if(search == null)
			{
				return;
			}
			// The name is added before recursing, so a chain that loops back to an earlier name
			// ends here.
			if(!string.IsNullOrEmpty(search.m_Extends) && !start.m_lInherits.Contains(search.m_Extends))
			{
				start.m_lInherits.Add(search.m_Extends);
				if(mName2Inherits.ContainsKey(search.m_Extends))
				{
					foreach(FB_Inherits_S next in mName2Inherits[search.m_Extends])
					{
						if(!next.m_lParentOf.Contains(start.m_Name))
						{
							next.m_lParentOf.Add(start.m_Name);
						}
						ParseFB_Inherits(start, next, mName2Inherits);
					}
				}
			}

			// Implemented interfaces are followed the same way as the extends name, so interface
			// ancestors end up in the same m_lInherits list.
			if(search.m_lImplements.Count > 0)
			{
				foreach(string implement in search.m_lImplements)
				{
					if(!start.m_lInherits.Contains(implement))
					{
						start.m_lInherits.Add(implement);
						if(mName2Inherits.ContainsKey(implement))
						{
							foreach(FB_Inherits_S next in mName2Inherits[implement])
							{
								if(!next.m_lParentOf.Contains(start.m_Name))
								{
									next.m_lParentOf.Add(start.m_Name);
								}
								ParseFB_Inherits(start, next, mName2Inherits);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the text one ';'-terminated segment at a time and returns elements in text order.
		/// Example: "a := b;\nfoo(1);" yields an Assignment with sides a and b, then a MethodCall
		/// with method foo and parameter 1. Segments that match none of the three patterns are
		/// skipped. A segment in which a comment starts before its ';' is also skipped up to the
		/// line break after that comment.
		/// </summary>
		public static List<POU_ImplementationElement_S> ParseForPOU_ImplementationElements(string pouImplementation)
		{
			List<POU_ImplementationElement_S> lPOU_Elements = new List<POU_ImplementationElement_S>();
			if(string.IsNullOrEmpty(pouImplementation))
			{
				return lPOU_Elements;
			}

			Regex regexLine = new Regex(";", RegexOptions.IgnoreCase);
			// Both sides exclude ':', '=' and ';', so a plain assignment is tried first and cannot
			// swallow a REF= statement.
			Regex regexAssignment = new Regex("([^:=;]+):=([^:=;]+);", RegexOptions.IgnoreCase);
			// Group 1 is a dotted name and group 2 is everything between the parentheses; an
			// assignment whose right side is a call still counts as an Assignment because that
			// pattern is tested first.
			Regex regexMethodCall = new Regex("\\s*([_\\w\\d\\.]+)\\s*\\(\\s*([^;]*)\\);", RegexOptions.IgnoreCase);
			// The sides may contain neither '=' nor ';'.
			Regex regexRefAssignment = new Regex("([^=;]+)REF=([^=;]+);", RegexOptions.IgnoreCase);

			// Only "//" followed by a space is treated as a line comment.
			Regex regexLineComment = new Regex("[\\s]*// ", RegexOptions.IgnoreCase);
			Regex regexCommentBeginOfLine = new Regex("[\\s]*\\(\\*", RegexOptions.IgnoreCase);
			Regex regexCommentEndOfLine = new Regex("[\\s]*\\*\\)", RegexOptions.IgnoreCase);

			Match matchLine = regexLine.Match(pouImplementation);
			Match matchAssignment = null;
			Match matchMethodCall = null;
			Match matchRefAssignment = null;

			Match matchLineComment = null;
			Match matchCommentBeginOfLine = null;
			Match matchCommentEndOfLine = null;

			int nextStartPosition = 0;
			int nextEndPosition = 0;
			bool bLineIsValid = false;
			POU_ImplementationElement_S pou_ImplementationElement_S = null;

			while(matchLine.Success)
			{
				// Both comment searches scan the whole remaining text, so a comment only matters
				// when its index comes before the current ';'.
				matchLineComment = regexLineComment.Match(pouImplementation, nextStartPosition);
				matchCommentBeginOfLine = regexCommentBeginOfLine.Match(pouImplementation, nextStartPosition);

				bLineIsValid = true;
				// When both comment kinds are found, whichever starts first decides how far the
				// segment is skipped.
				if(matchLineComment.Success && !matchCommentBeginOfLine.Success)
				{
					if(matchLineComment.Index < matchLine.Index)
					{
						nextEndPosition = pouImplementation.IndexOf("\n", matchLineComment.Index + matchLineComment.Length);
						bLineIsValid = false;
					}
				}
				else if(!matchLineComment.Success && matchCommentBeginOfLine.Success)
				{
					// A block comment is skipped up to the line break that follows its closing
					// "*)", so a ';' inside the comment does not end a statement.
					matchCommentEndOfLine = regexCommentEndOfLine.Match(pouImplementation, matchCommentBeginOfLine.Index + matchCommentBeginOfLine.Length);
					if(matchCommentEndOfLine.Success && matchCommentBeginOfLine.Index < matchLine.Index)
					{
						nextEndPosition = pouImplementation.IndexOf("\n", matchCommentEndOfLine.Index + matchCommentEndOfLine.Length);
						bLineIsValid = false;
					}
				}
				else if(matchLineComment.Success && matchCommentBeginOfLine.Success)
				{
					if(matchLineComment.Index < matchCommentBeginOfLine.Index)
					{
						if(matchLineComment.Index < matchLine.Index)
						{
							nextEndPosition = pouImplementation.IndexOf("\n", matchLineComment.Index + matchLineComment.Length);
							bLineIsValid = false;
						}
					}
					else
					{
						matchCommentEndOfLine = regexCommentEndOfLine.Match(pouImplementation, matchCommentBeginOfLine.Index + matchCommentBeginOfLine.Length);
						if(matchCommentEndOfLine.Success && matchCommentBeginOfLine.Index < matchLine.Index)
						{
							nextEndPosition = pouImplementation.IndexOf("\n", matchCommentEndOfLine.Index + matchCommentEndOfLine.Length);
							bLineIsValid = false;
						}
					}
				}

				if(bLineIsValid)
				{
					nextEndPosition = matchLine.Index;
					// The length runs from the segment start through the ';' itself, so the
					// pattern's trailing ';' can match. Example: start 0 and ';' at 6 give a
					// window of 7 characters.
					matchAssignment = regexAssignment.Match(pouImplementation, nextStartPosition, nextEndPosition - nextStartPosition + 1);
					matchMethodCall = regexMethodCall.Match(pouImplementation, nextStartPosition, nextEndPosition - nextStartPosition + 1);
					matchRefAssignment = regexRefAssignment.Match(pouImplementation, nextStartPosition, nextEndPosition - nextStartPosition + 1);

					// Assignment wins over method call, and method call wins over REF=, when more
					// than one pattern matches a segment.
					if(matchAssignment.Success)
					{
						pou_ImplementationElement_S = new POU_ImplementationElement_S();
						pou_ImplementationElement_S.m_Type = POU_ImplementationElement_S.Type_E.Assignment;
						if(matchAssignment.Groups.Count >= 1)
						{
							pou_ImplementationElement_S.m_LeftSide = matchAssignment.Groups[1].Value.Trim();
						}
						if(matchAssignment.Groups.Count >= 2)
						{
							pou_ImplementationElement_S.m_RightSide = matchAssignment.Groups[2].Value.Trim();
						}
						lPOU_Elements.Add(pou_ImplementationElement_S);
					}
					else if(matchMethodCall.Success)
					{
						pou_ImplementationElement_S = new POU_ImplementationElement_S();
						pou_ImplementationElement_S.m_Type = POU_ImplementationElement_S.Type_E.MethodCall;
						if(matchMethodCall.Groups.Count >= 1)
						{
							pou_ImplementationElement_S.m_Method = matchMethodCall.Groups[1].Value.Trim();
						}
						if(matchMethodCall.Groups.Count >= 2)
						{
							pou_ImplementationElement_S.m_Parameter = matchMethodCall.Groups[2].Value.Trim();
						}
						lPOU_Elements.Add(pou_ImplementationElement_S);
					}
					else if(matchRefAssignment.Success)
					{
						pou_ImplementationElement_S = new POU_ImplementationElement_S();
						pou_ImplementationElement_S.m_Type = POU_ImplementationElement_S.Type_E.RefAssignment;
						if(matchRefAssignment.Groups.Count >= 1)
						{
							pou_ImplementationElement_S.m_LeftSide = matchRefAssignment.Groups[1].Value.Trim();
						}
						if(matchRefAssignment.Groups.Count >= 2)
						{
							pou_ImplementationElement_S.m_RightSide = matchRefAssignment.Groups[2].Value.Trim();
						}
						lPOU_Elements.Add(pou_ImplementationElement_S);
					}
				}

				// A negative end means IndexOf found no line break after a skipped comment, so the
				// rest of the text is a comment and parsing stops.
				if(nextEndPosition < 0)
				{
					break;
				}
				nextStartPosition = nextEndPosition + 1;
				matchLine = regexLine.Match(pouImplementation, nextStartPosition);
			}

			return lPOU_Elements;
		}

		/// <summary>
		/// Produces the canonical single-line form ending in ";\n", such as "a := b;\n". An empty
		/// string comes back for null, for Undefined, and when either part is empty. This includes
		/// a call with an empty parameter, so "foo();" parsed earlier cannot be rebuilt.
		/// </summary>
		public static string BuildPOU_ImplementationElement(POU_ImplementationElement_S pouImplementationElement)
		{
			if(pouImplementationElement == null)
			{
				return "";
			}

			string result = "";
			switch(pouImplementationElement.m_Type)
			{
				case POU_ImplementationElement_S.Type_E.Assignment:
					if(!string.IsNullOrEmpty(pouImplementationElement.m_LeftSide) && !string.IsNullOrEmpty(pouImplementationElement.m_RightSide))
					{
						result += pouImplementationElement.m_LeftSide;
						result += " := ";
						result += pouImplementationElement.m_RightSide;
						result += ";\n";
					}
					break;

				case POU_ImplementationElement_S.Type_E.MethodCall:
					if(!string.IsNullOrEmpty(pouImplementationElement.m_Method) && !string.IsNullOrEmpty(pouImplementationElement.m_Parameter))
					{
						result += pouImplementationElement.m_Method;
						result += "(";
						result += pouImplementationElement.m_Parameter;
						result += ");\n";
					}
					break;

				case POU_ImplementationElement_S.Type_E.RefAssignment:
					if(!string.IsNullOrEmpty(pouImplementationElement.m_LeftSide) && !string.IsNullOrEmpty(pouImplementationElement.m_RightSide))
					{
						result += pouImplementationElement.m_LeftSide;
						result += " REF= ";
						result += pouImplementationElement.m_RightSide;
						result += ";\n";
					}
					break;

				case POU_ImplementationElement_S.Type_E.Undefined:
					break;
			}
			return result;
		}

		/// <summary>
		/// Builds a pattern that finds the element's statement regardless of spacing around the
		/// operator and the ';'. The escaped sides must match exactly, and leading spaces or tabs
		/// are included so that a replacement removes the whole indentation. Null or incomplete
		/// elements give an empty pattern, which EditPOU_ImplementationElement treats as nothing to
		/// find.
		/// </summary>
		public static Regex BuildPOU_ImplementationElement_Regex(POU_ImplementationElement_S pouImplementationElement)
		{
			if(pouImplementationElement == null)
			{
				return new Regex("");
			}

			string result = "";
			switch(pouImplementationElement.m_Type)
			{
				case POU_ImplementationElement_S.Type_E.Assignment:
					if(!string.IsNullOrEmpty(pouImplementationElement.m_LeftSide) && !string.IsNullOrEmpty(pouImplementationElement.m_RightSide))
					{
						result += "[ \t]*";
						result += Regex.Escape(pouImplementationElement.m_LeftSide);
						result += "[\\s]*:=[\\s]*";
						result += Regex.Escape(pouImplementationElement.m_RightSide);
						// An assignment or REF= match needs a line break after the ';', so one on
						// a final line with no break is not found; the method-call pattern makes
						// the break optional.
						result += "[\\s]*;[ \t]*\r?\n";
					}
					break;

				case POU_ImplementationElement_S.Type_E.MethodCall:
					if(!string.IsNullOrEmpty(pouImplementationElement.m_Method) && !string.IsNullOrEmpty(pouImplementationElement.m_Parameter))
					{
						result += "[ \t]*";
						result += Regex.Escape(pouImplementationElement.m_Method);
						result += "[\\s]*\\([\\s]*";
						result += Regex.Escape(pouImplementationElement.m_Parameter);
						result += "[\\s]*\\)[\\s]*;[ \t]*\r?\n?";
					}
					break;

				case POU_ImplementationElement_S.Type_E.RefAssignment:
					if(!string.IsNullOrEmpty(pouImplementationElement.m_LeftSide) && !string.IsNullOrEmpty(pouImplementationElement.m_RightSide))
					{
						result += "[ \t]*";
						result += Regex.Escape(pouImplementationElement.m_LeftSide);
						result += "[\\s]*REF=[\\s]*";
						result += Regex.Escape(pouImplementationElement.m_RightSide);
						result += "[\\s]*;[ \t]*\r?\n";
					}
					break;

				case POU_ImplementationElement_S.Type_E.Undefined:
					break;
			}
			return new Regex(result);
		}

		/// <summary>
		/// Appends the element's canonical text as a new last line and leaves the text unchanged
		/// when the element builds to nothing. An empty string does not end with "\n", so adding "a
		/// := b;\n" to it gives "\na := b;\n".
		/// </summary>
		public static void AddPOU_ImplementationElement(ref string pouImplementation, POU_ImplementationElement_S pouImplementationElement)
		{
			if(pouImplementation == null)
			{
				return;
			}

			if(pouImplementation == null)
			{
				return;
			}

			string text = BuildPOU_ImplementationElement(pouImplementationElement);
			if(string.IsNullOrEmpty(text))
			{
				return;
			}

			if(!pouImplementation.EndsWith("\n"))
			{
				pouImplementation = pouImplementation + "\n";
			}
			pouImplementation = pouImplementation + text;
		}

		/// <summary>
		/// Replaces only the first statement matching the old element, including its indentation
		/// and line break, with the new element's canonical text. If nothing matches, the text is
		/// left as it was.
		/// </summary>
		public static void EditPOU_ImplementationElement(ref string pouImplementation, POU_ImplementationElement_S pouImplementationElement_Old, POU_ImplementationElement_S pouImplementationElement_New)
		{
			if(pouImplementation == null)
			{
				return;
			}
			if(pouImplementationElement_Old == null)
			{
				return;
			}

			Regex regex = BuildPOU_ImplementationElement_Regex(pouImplementationElement_Old);
			if(regex == null || string.IsNullOrEmpty(regex.ToString()))
			{
				return;
			}

			string strHead = "";
			string strTail = "";

			Match matchMethod = regex.Match(pouImplementation);
			if(!matchMethod.Success)
			{
				return;
			}
			strHead = pouImplementation.Substring(0, matchMethod.Index);
			strTail = pouImplementation.Substring(matchMethod.Index + matchMethod.Length);

			// A null new element builds to "", which turns the replacement into a removal;
			// DeletePOU_ImplementationElement relies on this.
			string strText = BuildPOU_ImplementationElement(pouImplementationElement_New);
			pouImplementation = strHead;
			pouImplementation = pouImplementation + strText;
			pouImplementation = pouImplementation + strTail;
		}

		public static void DeletePOU_ImplementationElement(ref string pouImplementation, POU_ImplementationElement_S pouImplementationElement)
		{
			EditPOU_ImplementationElement(ref pouImplementation, pouImplementationElement, null);
		}

		/// <summary>
		/// Returns the declaration text of a method object, or "" when the GUID is empty, when the
		/// interface is not text based, or when reading or casting throws.
		/// </summary>
		public static string GetPOUMethod_InterfaceText(int projectHandle, Guid objectGuid)
		{
			if(objectGuid == Guid.Empty)
			{
				return "";
			}

			try
			{
				// The cast throws for objects that are not methods, and the catch turns that into
				// "".
				IPOUMethodObject pouMethodObject = (IPOUMethodObject)SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectGuid).Object;
				if(pouMethodObject == null)
				{
					return "";
				}

				if(pouMethodObject.Interface is ITextVarDeclObject textVarDeclObject)
				{
					return textVarDeclObject.TextDocument.Text;
				}
			}
			catch(Exception)
			{

			}
			return "";
		}

		/// <summary>
		/// Replaces the whole declaration text of a method. An empty GUID or null text does
		/// nothing, and non-text interfaces are written back unchanged.
		/// </summary>
		public static void SetPOUMethod_InterfaceText(int projectHandle, Guid objectGuid, string text)
		{
			if(objectGuid == Guid.Empty)
			{
				return;
			}

			if(text == null)
			{
				return;
			}

			IMetaObject iMetaObject = null;
			IObjectManager objectMgr = SystemInstances.ObjectMgr;
			try
			{
				// Opening for modification must be paired with SetObject; the finally block does
				// this even when the cast or the text assignment throws.
				iMetaObject = objectMgr.GetObjectToModify(projectHandle, objectGuid);

				IPOUMethodObject pouMethodObject = (IPOUMethodObject)iMetaObject.Object;
				if(pouMethodObject == null)
				{
					objectMgr.SetObject(iMetaObject, true, null);
					return;
				}

				if(pouMethodObject.Interface is ITextVarDeclObject textVarDeclObject)
				{
					textVarDeclObject.TextDocument.Text = text;
				}

			}
			catch(Exception)
			{
			}
			finally
			{
				if(iMetaObject != null)
				{
					objectMgr.SetObject(iMetaObject, true, null);
				}
			}
			return;
		}

		/// <summary>
		/// Same lookup as the interface reader, but returns the Structured Text body of the method,
		/// or "" in the same failure cases.
		/// </summary>
		public static string GetPOUMethod_STImplementationText(int projectHandle, Guid objectGuid)
		{
			if(objectGuid == Guid.Empty)
			{
				return "";
			}

			try
			{
				IPOUMethodObject pouMethodObject = (IPOUMethodObject)SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectGuid).Object;
				if(pouMethodObject == null)
				{
					return "";
				}

				if(pouMethodObject.Implementation is _3S.CoDeSys.STObject.ISTImplementationObject stImplementationObject)
				{
					return stImplementationObject.TextDocument.Text;
				}
			}
			catch(Exception)
			{

			}
			return "";
		}

		/// <summary>
		/// Replaces the whole Structured Text body of a method, following the same
		/// open-modify-SetObject sequence as the declaration writer.
		/// </summary>
		public static void SetPOUMethod_STImplementationText(int projectHandle, Guid objectGuid, string text)
		{
			if(objectGuid == Guid.Empty)
			{
				return;
			}

			if(text == null)
			{
				return;
			}

			IMetaObject iMetaObject = null;
			IObjectManager objectMgr = SystemInstances.ObjectMgr;
			try
			{
				iMetaObject = objectMgr.GetObjectToModify(projectHandle, objectGuid);

				IPOUMethodObject pouMethodObject = (IPOUMethodObject)iMetaObject.Object;
				if(pouMethodObject == null)
				{
					objectMgr.SetObject(iMetaObject, true, null);
					return;
				}

				if(pouMethodObject.Implementation is _3S.CoDeSys.STObject.ISTImplementationObject stImplementationObject)
				{
					stImplementationObject.TextDocument.Text = text;
				}

			}
			catch(Exception)
			{
			}
			finally
			{
				if(iMetaObject != null)
				{
					objectMgr.SetObject(iMetaObject, true, null);
				}
			}
			return;
		}


		/// <summary>
		/// Unlike GetPrimaryProjectHandle, there is no null check here, so a primary project must
		/// be open.
		/// </summary>
		public static int GetActiveProjectHandle()
		{
			return APEnvironment.Engine.Projects.PrimaryProject.Handle;
		}

		public static Guid GetActiveApplicationGuid()
		{
			return APEnvironment.Engine.Projects.PrimaryProject.ActiveApplication;
		}

		/// <summary>
		/// Returns the first application object in the order GetAllObjects lists them, which need
		/// not be the active application, or null if none is found or a lookup throws.
		/// </summary>
		public static IMetaObjectStub GetApplicationMOS(int projectHandle)
		{
			try
			{
				Guid[] aObjectGuid = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
				if(aObjectGuid == null)
				{
					return null;
				}

				foreach(Guid objectGuid in aObjectGuid)
				{
					IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
					if(typeof(_3S.CoDeSys.ApplicationObject.IApplicationObject).IsAssignableFrom(metaObject.ObjectType))
					{
						return metaObject;
					}
				}
			}
			catch(Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Climbs the parent chain from the given object, itself included, and returns the nearest
		/// application. It returns null when the root is reached without one or a lookup fails.
		/// </summary>
		public static IMetaObjectStub GetParentApplicationMOS(int projectHandle, Guid objectGuid)
		{
			try
			{
				IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
				if(typeof(_3S.CoDeSys.ApplicationObject.IApplicationObject).IsAssignableFrom(metaObject.ObjectType))
				{
					return metaObject;
				}
				else if(metaObject.ParentObjectGuid != Guid.Empty)
				{
					return GetParentApplicationMOS(projectHandle, metaObject.ParentObjectGuid);
				}
			}
			catch(Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Returns the first visual manager object whose parent chain leads to the active
		/// application, or null.
		/// </summary>
		public static IMetaObjectStub GetVisualManagerObjectMOS(int projectHandle)
		{
			try
			{
				Guid[] aObjectGuid = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
				if(aObjectGuid == null)
				{
					return null;
				}

				foreach(Guid objectGuid in aObjectGuid)
				{
					IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
					if(typeof(IVisualManagerObject).IsAssignableFrom(metaObject.ObjectType) && IsPartOfActiveApplication(projectHandle, objectGuid))
					{
						return metaObject;
					}
				}
			}
			catch(Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Returns -1 when no primary project is open.
		/// </summary>
		public static int GetPrimaryProjectHandle()
		{
			if(APEnvironment.Engine.Projects.PrimaryProject == null)
			{
				return -1;
			}
			return APEnvironment.Engine.Projects.PrimaryProject.Handle;
		}

		/// <summary>
		/// Uses the same upward walk as GetParentApplicationMOS, but compares the nearest
		/// application with the active one, so an object under any other application gives false.
		/// Errors and objects with no application above them also give false.
		/// </summary>
		public static bool IsPartOfActiveApplication(int projectHandle, Guid objectGuid)
		{
			try
			{
				IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
				if(typeof(IApplicationObject).IsAssignableFrom(metaObject.ObjectType))
				{
					return objectGuid == GetActiveApplicationGuid();
				}
				else if(metaObject.ParentObjectGuid != Guid.Empty)
				{
					return IsPartOfActiveApplication(projectHandle, metaObject.ParentObjectGuid);
				}
			}
			catch(Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Unparsable or null text gives 0, for example "abc" gives 0.
		/// </summary>
		public static int ConvertString2Int(string text)
		{
			int result = 0;
			int.TryParse(text, out result);
			return result;
		}

		/// <summary>
		/// Splits on ';' and maps each item that does not parse to 0. Example: "1;x;3" gives [1, 0,
		/// 3], and "" gives [0] because Split returns one empty item.
		/// </summary>
		public static List<int> ConvertString2ListOfInt(string text)
		{
			List<int> lNumbers = new List<int>();
			int number = 0;
			string[] aText = text.Split(';');
			foreach(string item in aText)
			{
				int.TryParse(item, out number);
				lNumbers.Add(number);
			}
			return lNumbers;
		}

		/// <summary>
		/// Joins with ';' and no trailing separator, so [1, 0, 3] gives "1;0;3" and an empty list
		/// gives "".
		/// </summary>
		public static string ConvertListOfInt2String(List<int> lNumbers)
		{
			string strNumberList = "";
			foreach(int number in lNumbers)
			{
				if(strNumberList != "")
				{
					strNumberList += ";";
				}
				strNumberList += number.ToString();
			}
			return strNumberList;
		}

		/// <summary>
		/// Keeps the input order and duplicates of every item not on the blacklist; the comparison
		/// is ordinal when CaseSensitive is true and invariant-culture case-insensitive otherwise.
		/// </summary>
		public static string[] FilterStringArray_BlackList(string[] aStrings, string[] aBlackList, bool CaseSensitive)
		{
			List<string> lStrings = new List<string>();
			if(CaseSensitive)
			{
				foreach(string item in aStrings)
				{
					if(!aBlackList.Contains(item))
					{
						lStrings.Add(item);
					}
				}
			}
			else
			{
				foreach(string item in aStrings)
				{
					if(!aBlackList.Contains(item, StringComparer.InvariantCultureIgnoreCase))
					{
						lStrings.Add(item);
					}
				}
			}
			return lStrings.ToArray();
		}

		/// <summary>
		/// Names are collected without case-insensitive duplicates; if a lookup throws, the names
		/// gathered so far are returned.
		/// </summary>
		public static List<string> GetAllVisualObjectNames(int projectHandle)
		{
			List<string> lVisualObjectNames = new List<string>();
			List<Guid> lVisualObjectGuids = GetAllVisualObjectGuids(projectHandle);
			if(lVisualObjectGuids == null)
			{
				return lVisualObjectNames;
			}

			try
			{
				foreach(Guid item in lVisualObjectGuids)
				{
					IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, item);
					if(!lVisualObjectNames.Contains(metaObject.Name, StringComparer.OrdinalIgnoreCase))
					{
						lVisualObjectNames.Add(metaObject.Name);
					}
				}
			}
			catch(Exception)
			{
			}

			return lVisualObjectNames;
		}

		/// <summary>
		/// Returns baseName if it is free, otherwise the first free name of the form baseName_N
		/// with N counting up from 2. Comparison ignores case, so "Visu" with "Visu" and "visu_2"
		/// taken gives "Visu_3".
		/// </summary>
		public static string GetUniqueVisualObjectName(int projectHandle, string baseName)
		{
			List<string> lVisualObjectNames = GetAllVisualObjectNames(projectHandle);
			if(!lVisualObjectNames.Contains(baseName, StringComparer.OrdinalIgnoreCase))
			{
				return baseName;
			}

			// Only suffixes below 1000000 are tried; if every one of them is taken, baseName
			// itself comes back.
			int suffix = 2;
			string suffixedName;
			while(suffix < 1000000)
			{
				suffixedName = baseName + "_" + suffix.ToString();
				if(!lVisualObjectNames.Contains(suffixedName, StringComparer.OrdinalIgnoreCase))
				{
					return suffixedName;
				}
				suffix++;
			}
			return baseName;
		}

		/// <summary>
		/// Adds a new visualization under the project-structure node of parentGuid and returns its
		/// GUID. Guid.Empty is returned on an empty name, an empty parent, a taken name without
		/// fixName, a missing parent node, an object manager lacking IObjectManager18, or any
		/// exception.
		/// </summary>
		public static Guid CreateVisulization(int projectHandle, Guid parentGuid, string name, Guid objectGuid, bool fixName)
		{
			if(string.IsNullOrEmpty(name))
			{
				return Guid.Empty;
			}
			if(parentGuid == Guid.Empty)
			{
				return Guid.Empty;
			}

			try
			{
				IObjectManager objectMgr = SystemInstances.ObjectMgr;

				// With fixName, a taken name is replaced by the suffixed form from
				// GetUniqueVisualObjectName; without it, creation is refused.
				string newName = GetUniqueVisualObjectName(projectHandle, name);
				if(name != newName)
				{
					if(fixName)
					{
						name = newName;
					}
					else
					{
						return Guid.Empty;
					}
				}

				// A caller can pass a fixed GUID; otherwise a fresh one is generated.
				if(objectGuid == Guid.Empty)
				{
					objectGuid = Guid.NewGuid();
				}

				Guid visuGuid = new Guid("{F18BEC89-9FEF-401D-9953-2F11739A6808}");

				IVisualObject o1 = (IVisualObject)ComponentManager.Singleton.CreateInstance(visuGuid);
				// The project structure is only reachable through IObjectManager18; without that
				// interface nothing is created.
				IObjectManager18 o16 = objectMgr as IObjectManager18;

				if(o16 != null)
				{
					IPSNode n1 = o16.GetProjectStructure(projectHandle).FindNode(parentGuid, true);

					if(n1 != null)
					{
						return n1.AddNode(objectGuid, o1, name, -1).ObjectGuid;
					}
					else
					{
						return Guid.Empty;
					}
				}
			}
			catch(Exception)
			{
				return Guid.Empty;
			}
			return Guid.Empty;
		}
	}
}

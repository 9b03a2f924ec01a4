/*
 * Holds static registries that the export steps share through the class: per-identifier scopes,
 * markers and reference GUIDs, collected services, and exported names. Reset clears all of them at
 * once, so state from one run carries into the next until Reset is called. Instances wrap an
 * IPrecompileScope and forward every member to it. FindDeclaration is the exception: when the
 * wrapped scope finds nothing, it also resolves dotted names through a global signature and plain
 * names across Program and GVL signatures.
 */
using _3S.CoDeSys;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Utilities;
using System;
using System.Linq;

namespace BravoVex.MTP_Export
{
    public class PrecompileScopeWrapper : IPrecompileScope
    {
        /// <summary>
        /// Names are stored lowercased so that SetExported and IsExported compare
        /// case-insensitively.
        /// </summary>
        private static LHashSet<string> exportedNames = new LHashSet<string>();
        /// <summary>
        /// These three dictionaries share the same string key: the scope, its marker flag and its
        /// reference GUID.
        /// </summary>
        private static LDictionary<string, IPrecompileScope> ref_ui = new LDictionary<string, IPrecompileScope>();
        private static LDictionary<string, bool> mrk_ui = new LDictionary<string, bool>();
        private static LDictionary<string, Guid> id_ui = new LDictionary<string, Guid>();
        private static LList<PrecompileScopeService> services = new LList<PrecompileScopeService>();
        private IPreCompileContext pcc;
        private IPrecompileScope root;

        public static void Reset()
        {
            ref_ui.Clear();
            mrk_ui.Clear();
            id_ui.Clear();
            services.Clear();
            exportedNames.Clear();
        }

        /// <summary>
        /// Overwrites any earlier scope for the key and sets its marker back to false; a stored
        /// reference GUID is left unchanged.
        /// </summary>
        public static void AddUI(string ui, IPrecompileScope pcs)
        {
            ref_ui[ui] = pcs;
            mrk_ui[ui] = false;
        }

        /// <summary>
        /// Returns null for a null, empty or unregistered key.
        /// </summary>
        public static IPrecompileScope GetPCS(string ui)
        {
            IPrecompileScope result = null;
            if (!string.IsNullOrEmpty(ui) && ref_ui.ContainsKey(ui)) {
                result = ref_ui[ui];
            }
            return result;
        }

        /// <summary>
        /// An unknown key reads as false, just as GetRefID returns Guid.Empty for an unknown key.
        /// </summary>
        public static bool HasMarker(string ui)
        {
            bool result = false;
            if (mrk_ui.ContainsKey(ui)) {
                result = mrk_ui[ui];
            }
            return result;
        }

        public static void SetMarker(string ui, bool state)
        {
            mrk_ui[ui] = state;
        }

        public static Guid GetRefID(string ui)
        {
            Guid result = Guid.Empty;
            if (id_ui.ContainsKey(ui)) {
                result = id_ui[ui];
            }
            return result;
        }

        public static void SetRefID(string ui, Guid id)
        {
            id_ui[ui] = id;
        }

        public static void AddService(string name, IVariable var, IVariable[] proc, IVariable[] param)
        {
            services.Add(new PrecompileScopeService(name, var, proc, param));
        }

        /// <summary>
        /// Returns the shared list itself, so changes made by callers affect later readers until
        /// Reset.
        /// </summary>
        public static LList<PrecompileScopeService> GetServices()
        {
            return services;
        }

        /// <summary>
        /// Parses an initial value such as "STRUCT(a := 'x', b := 2)" into {a: "x", b: "2"}. Keys
        /// are case-insensitive and a later duplicate overwrites an earlier one. Any other initial
        /// value, or a null variable, yields an empty dictionary.
        /// </summary>
        public static LDictionary<string, string> GetDeclaration(IVariable v)
        {
            LDictionary<string, string> result = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            if (v != null && v.Initial != null) {
                string st = v.Initial.ToString();
                if (st.StartsWith("STRUCT(") && st.EndsWith(")")) {
                    // Removes the 7-character "STRUCT(" prefix and the final ")", which together
                    // are 8 characters.
                    st = st.Substring(7, st.Length - 8).Trim();
                    string[] parts = st.Split(new char[]{','});
                    foreach (string p in parts) {
                        string[] d = p.Split(new string[]{ ":=" }, StringSplitOptions.RemoveEmptyEntries);
                        // Entries that do not split into exactly one name and one value are
                        // skipped, as are entries whose name is blank.
                        if (d.Length == 2) {
                            string name = d[0].Trim();
                            string val = d[1].Trim();
                            if (!string.IsNullOrEmpty(name)) {
                                // Strips every leading and trailing quote of either kind, so
                                // "'\"x\"'" becomes x.
                                while (val.StartsWith("'") || val.StartsWith("\"")) {
                                    val = val.Substring(1);
                                }
                                while (val.EndsWith("'") || val.EndsWith("\"")) {
                                    val = val.Substring(0, val.Length - 1);
                                }
                                result[name] = val;
                            }
                        }
                    }
                }
            }
            return result;
        }

        public static void SetExported(string name)
        {
            exportedNames.Add(name.ToLower());
        }

        public static bool IsExported(string name)
        {
            return exportedNames.Contains(name.ToLower());
        }

        /// <summary>
        /// pcc may be null; FindDeclaration then skips the scan over all Program and GVL
        /// signatures.
        /// </summary>
        public PrecompileScopeWrapper(IPreCompileContext pcc, IPrecompileScope root)
        {
            this.pcc = pcc;
            this.root = root;
        }

        public ISignature LocalSignature
        {
            get
            {
                return root.LocalSignature;
            }
        }

        public bool FindDeclaration(string stIdent, out IVariable variable, out ISignature signature, out IPrecompileScope scope)
        {
            // The wrapped scope is asked first; the fallbacks below run only when it fails and the
            // identifier is non-empty.
            bool found = root.FindDeclaration(stIdent, out variable, out signature, out scope);
            if (!found && !string.IsNullOrEmpty(stIdent)) {
                int point = stIdent.IndexOf(".");
                // try to find declaration inside signature
                if (point > 0) {
                    // Splits at the first dot: "GVL1.Var.Sub" gives "GVL1" and "VAR.SUB", and the
                    // recursive call splits the remainder again. A leading dot (index 0) falls
                    // through to the else branch.
                    string ns = stIdent.Substring(0, point).Trim().ToUpperInvariant();
                    string nv = stIdent.Substring(point + 1).Trim().ToUpperInvariant();
                    ISignature sign = root.FindSignatureGlobal(ns);
                    if (sign != null) {
                        // The recursive wrapper keeps the same pcc, so the nested lookup can use
                        // both fallbacks again.
                        found = new PrecompileScopeWrapper(this.pcc, root.NewLocalScope(sign)).FindDeclaration(nv, out variable, out signature, out scope);
                    }
                }
                // try to find declaration not inside signature (should not be the case in CoDeSys 3.5 SP11, but in older versions it was possible to have GVLs outside of projects!)
                else {
                    if (this.pcc != null) {
                        Operator[] to_search = new Operator[]{ Operator.Program, Operator.GVL };
                        foreach (ISignature sign in this.pcc.AllSignatures.Where(x => to_search.Contains(x.POUType)).ToArray()) {
                            // Passing null for pcc stops further signature scans; the first match
                            // in AllSignatures order wins.
                            found = new PrecompileScopeWrapper(null, root.NewLocalScope(sign)).FindDeclaration(stIdent, out variable, out signature, out scope);
                            if (found) {
                                break;
                            }
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// This member and the ones below forward directly to the wrapped scope, with no added
        /// lookup.
        /// </summary>
        public ISignature FindSignatureGlobal(IQualifiedNameExpression qne)
        {
            return root.FindSignatureGlobal(qne);
        }

        public ISignature FindSignatureGlobal(string stIdent)
        {
            return root.FindSignatureGlobal(stIdent);
        }

        public ISignature FindSignatureLocal(string stIdent)
        {
            return root.FindSignatureLocal(stIdent);
        }

        public IIdentifierInfo[] GetAllDeclarations()
        {
            return root.GetAllDeclarations();
        }

        public IPrecompileScope GlobalScope()
        {
            return root.GlobalScope();
        }

        public IPrecompileScope NewLocalScope(string stName)
        {
            return root.NewLocalScope(stName);
        }

        public IPrecompileScope NewLocalScope(ISignature sign)
        {
            return root.NewLocalScope(sign);
        }
    }
}

// Part of the host stand-in: the language model: precompile contexts and scopes of an application's declarations.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;

namespace _3S.CoDeSys.Core.LanguageModel
{
    /// <summary>
    /// Computes, on each request, the signatures of an application from the declaration texts of its
    /// POUs, interfaces and GVLs that are not excluded from build. A signature keeps its id (per
    /// object) across requests; GetSignatureForPrecompileID answers from the last context computed.
    /// </summary>
    [TypeGuid("{5b0f7d2e-9c41-4a3b-8e6f-1d2c3b4a5e60}")]
    public class LanguageModelManager : ILanguageModelManager26
    {
        readonly Dictionary<Tuple<int, Guid>, int> _ids = new Dictionary<Tuple<int, Guid>, int>();
        readonly Dictionary<int, SignatureImpl> _signatures = new Dictionary<int, SignatureImpl>();

        public IPreCompileContext GetPrecompileContext(Guid applicationGuid)
        {
            ProjectNode application = FindNode(applicationGuid);
            if (application == null)
                return null;
            var context = new PreCompileContext();
            foreach (ProjectNode node in application.Descendants())
            {
                if (!(node.Object is DeclaredObject declared) || node.Object is Objects.MethodObject || IsExcluded(node))
                    continue;
                var key = Tuple.Create(node.ProjectHandle, node.ObjectGuid);
                if (!_ids.TryGetValue(key, out int nId))
                    _ids[key] = nId = _ids.Count + 1;
                var sig = new SignatureImpl(nId, node.ObjectGuid, DeclarationParser.Parse(declared.Declaration, node.Name), context);
                context.Signatures.Add(sig);
                _signatures[nId] = sig;
            }
            return context;
        }

        public ISignature6 GetSignatureForPrecompileID(int nSignatureId) => _signatures.TryGetValue(nSignatureId, out SignatureImpl sig) ? sig : null;

        public bool IsExcludedFromBuild(int nProjectHandle, Guid objectGuid)
        {
            Project project = ComponentManager.Singleton.GetShared<Objects.ObjectManager>().GetProject(nProjectHandle);
            return project.Nodes.TryGetValue(objectGuid, out ProjectNode node) && IsExcluded(node);
        }

        /// <summary>An object is excluded when it or an object above it is marked so.</summary>
        static bool IsExcluded(ProjectNode node)
        {
            for (; node != null; node = node.Parent)
                if (node.ExcludedFromBuild)
                    return true;
            return false;
        }

        static ProjectNode FindNode(Guid objectGuid)
        {
            foreach (IProject p in SystemInstances.Engine.Projects.Projects)
                if (p is Project project && project.Nodes.TryGetValue(objectGuid, out ProjectNode node))
                    return node;
            return null;
        }
    }

    public class PreCompileContext : IPreCompileContext
    {
        internal List<SignatureImpl> Signatures { get; } = new List<SignatureImpl>();

        public ISignature[] AllSignatures => Signatures.ToArray<ISignature>();

        /// <summary>The scope of the object's signature, or the application's global scope for Guid.Empty.</summary>
        public IPrecompileScope CreatePrecompileScope(Guid objectGuid) =>
            new PrecompileScope(this, objectGuid == Guid.Empty ? null : Signatures.FirstOrDefault(s => s.ObjectGuid == objectGuid));

        /// <summary>A signature by its name; a name qualified by a library ("Lib.Name") is looked up by its last part.</summary>
        public SignatureImpl FindSignature(string stName)
        {
            if (string.IsNullOrEmpty(stName))
                return null;
            stName = stName.Trim();
            return Signatures.FirstOrDefault(s => string.Equals(s.OrgName, stName, StringComparison.OrdinalIgnoreCase))
                ?? Signatures.FirstOrDefault(s => string.Equals(s.OrgName, stName.Split('.').Last(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A type naming a function block or interface of the context is user-defined; any other stays as written.</summary>
        public IType ResolveType(string stType)
        {
            // References, pointers, arrays and sized strings are not user-defined types themselves.
            if (stType.Any(c => char.IsWhiteSpace(c) || c == '[' || c == '('))
                return new TypeImpl(stType);
            SignatureImpl sig = FindSignature(stType);
            if (sig != null && (sig.POUType == Operator.FunctionBlock || sig.POUType == Operator.Interface))
                return new UserdefTypeImpl(stType, sig.Id);
            return new TypeImpl(stType);
        }
    }

    /// <summary>
    /// A scope: a signature's own (its variables and its bases', then the globals) or the global one
    /// (the variables of the GVLs). Identifiers are simple names, compared without case.
    /// </summary>
    public class PrecompileScope : IPrecompileScope
    {
        readonly PreCompileContext _context;
        readonly SignatureImpl _signature;

        public PrecompileScope(PreCompileContext context, SignatureImpl signature)
        {
            _context = context;
            _signature = signature;
        }

        public ISignature LocalSignature => _signature;

        public bool FindDeclaration(string stIdent, out IVariable variable, out ISignature signature, out IPrecompileScope scope)
        {
            variable = null;
            signature = null;
            scope = null;
            var candidates = new List<SignatureImpl>();
            if (_signature != null)
                candidates.Add(_signature);
            candidates.AddRange(_context.Signatures.Where(s => s.POUType == Operator.GVL));
            foreach (SignatureImpl sig in candidates)
            {
                VariableImpl v = sig.FindVariable(stIdent, out SignatureImpl declaring);
                if (v != null)
                {
                    variable = v;
                    signature = declaring;
                    scope = new PrecompileScope(_context, declaring);
                    return true;
                }
            }
            return false;
        }

        public ISignature FindSignatureGlobal(IQualifiedNameExpression qne) => _context.FindSignature(qne?.ToString());
        public ISignature FindSignatureGlobal(string stIdent) => _context.FindSignature(stIdent);
        public ISignature FindSignatureLocal(string stIdent) => _context.FindSignature(stIdent);

        public IIdentifierInfo[] GetAllDeclarations()
        {
            var result = new List<IIdentifierInfo>();
            if (_signature != null)
                result.AddRange(_signature.All.Cast<IIdentifierInfo>());
            result.AddRange(_context.Signatures.Where(s => s.POUType == Operator.GVL).SelectMany(s => s.All).Cast<IIdentifierInfo>());
            return result.ToArray();
        }

        public IPrecompileScope GlobalScope() => new PrecompileScope(_context, null);
        public IPrecompileScope NewLocalScope(string stName) => new PrecompileScope(_context, _context.FindSignature(stName));
        public IPrecompileScope NewLocalScope(ISignature sign) => new PrecompileScope(_context, sign as SignatureImpl);
    }
}

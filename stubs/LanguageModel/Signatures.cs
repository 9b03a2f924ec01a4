// Part of the host stand-in: signatures, variables, types and expressions computed from the declaration texts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.CoDeSys.Core.LanguageModel
{
    /// <summary>An expression as it is written in the declaration (a base name, an initial value).</summary>
    public class TextExpression : IQualifiedNameExpression
    {
        readonly string _stText;
        public TextExpression(string stText) { _stText = stText; }
        public override string ToString() => _stText;
    }

    /// <summary>A type as written; one that names a signature of the context is a user-defined type.</summary>
    public class TypeImpl : IType
    {
        readonly string _stText;
        public TypeImpl(string stText) { _stText = stText; }
        public override string ToString() => _stText;
    }

    public class UserdefTypeImpl : TypeImpl, IUserdefType
    {
        public UserdefTypeImpl(string stText, int nSignatureId) : base(stText) { SignatureId = nSignatureId; }
        public int SignatureId { get; }
    }

    public class VariableImpl : IVariable, IIdentifierInfo
    {
        public VariableImpl(ParsedVariable parsed, IType type)
        {
            OrgName = parsed.Name;
            Type = type;
            Initial = parsed.Initial == null ? null : new TextExpression(parsed.Initial);
        }

        public string Name => OrgName.ToUpperInvariant();
        public string OrgName { get; }
        public IType Type { get; }
        public IExpression Initial { get; }
        public override string ToString() => OrgName;
    }

    /// <summary>A POU, interface or GVL of an application with its own variables; the base is another signature of the same context.</summary>
    public class SignatureImpl : ISignature6
    {
        readonly ParsedDeclaration _decl;
        readonly PreCompileContext _context;
        VariableImpl[] _variables;

        internal SignatureImpl(int nId, Guid objectGuid, ParsedDeclaration decl, PreCompileContext context)
        {
            Id = nId;
            ObjectGuid = objectGuid;
            _decl = decl;
            _context = context;
        }

        public int Id { get; }
        public Guid ObjectGuid { get; }
        public string OrgName => _decl.Name;
        public Operator POUType => _decl.Kind;
        public IExpression BaseExpression => _decl.BaseName == null ? null : new TextExpression(_decl.BaseName);
        public bool HasAttribute(string stAttribute) => _decl.Attributes.ContainsKey(stAttribute);
        public string GetAttributeValue(string stAttribute) => _decl.Attributes.TryGetValue(stAttribute, out string st) ? st : null;

        /// <summary>The signature named as base, or null when there is none or the context does not hold it.</summary>
        public SignatureImpl Base => _decl.BaseName == null ? null : _context.FindSignature(_decl.BaseName);
        public int PrecompileBaseSignatureId => Base?.Id ?? -1;

        /// <summary>The variables declared in this signature itself (the base's are in the base).</summary>
        public IVariable[] All
        {
            get
            {
                if (_variables == null)
                    _variables = _decl.Variables.Select(v => new VariableImpl(v, _context.ResolveType(v.Type))).ToArray();
                return _variables;
            }
        }

        /// <summary>A variable of this signature or of its bases, and the signature that declares it.</summary>
        public VariableImpl FindVariable(string stName, out SignatureImpl declaring)
        {
            var visited = new HashSet<SignatureImpl>();
            for (SignatureImpl sig = this; sig != null && visited.Add(sig); sig = sig.Base)
            {
                VariableImpl v = sig.All.Cast<VariableImpl>().FirstOrDefault(x => string.Equals(x.OrgName, stName, StringComparison.OrdinalIgnoreCase));
                if (v != null)
                {
                    declaring = sig;
                    return v;
                }
            }
            declaring = null;
            return null;
        }

        public override string ToString() => OrgName;
    }
}

namespace BravoVex.Helper
{
    internal partial class ObjectHelper
    {
        /// <summary>
        /// Zero-based positions of the VAR / VAR_INPUT blocks that MTPService.InitMTPServiceElements
        /// creates, as passed to AddPOU_VariableDeclaration for the process value outputs:
        /// the process value block (VAR 3), its FB_Init input block (VAR_INPUT 4), the service's
        /// array block (VAR 7) and the procedures' array block (VAR 8).
        /// </summary>
        public enum VarSortType_E
        {
            Procedures = 3,
            InOperationModes = 4,
            InitlistProcessValueOuts = 7,
            OutlistProcedure = 8
        }
    }
}

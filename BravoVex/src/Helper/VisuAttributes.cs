/*
 * Holds string key constants in two abstract classes so they are used through the type name:
 * VisuAttributes holds attribute keys and VisuArguments holds argument keys.
 */
namespace BravoVex.Helper
{
    public abstract class VisuAttributes
    {
        public const string eCLASS_VERSION = "eClassVersion";
        public const string eCLASS_CLASSIFICATION_CLASS = "eClassClassificationClass";
        public const string eCLASS_IRDI = "eClassIRDI";

        public const string AML_TYPE = "AutomationML_Type";
    }


    public abstract class VisuArguments
    {
        /// NEW FOR V2.0
        public const string USER_INSTANCE = "UserInstance";

        public const string TAG_NAME = "TagName";
        public const string TAG_DESCR = "TagDescription";
    }

}

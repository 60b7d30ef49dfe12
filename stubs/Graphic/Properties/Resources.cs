// Stand-in for the graphic engine's strongly-typed resources, in the manner of a generated class.
namespace Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Properties
{
    public sealed class Resources {
        
        private static global::System.Resources.ResourceManager resourceManager;
        
        private Resources() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceManager, null)) {
                    resourceManager = new global::System.Resources.ResourceManager("Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }
        
        public static string ErrorCommandLineParameter {
            get {
                return ResourceManager.GetString("ErrorCommandLineParameter");
            }
        }
        
        public static string MessageBoxCaption_CommandLineParameterError {
            get {
                return ResourceManager.GetString("MessageBoxCaption_CommandLineParameterError");
            }
        }
    }
}

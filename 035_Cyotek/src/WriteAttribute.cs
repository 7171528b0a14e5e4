/*
 * Marker attribute for fields that carries no data.
 */
namespace Cyotek {
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class WriteAttribute : System.Attribute {
        public WriteAttribute() {
        }
    }
}

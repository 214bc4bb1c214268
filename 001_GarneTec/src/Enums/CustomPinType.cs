/*
 * Lists two pin kinds, Primary and Secondary, with no other members.
 */
namespace GarneTec.Enums {
    public enum CustomPinType {
        Primary,
        Secondary
    }
}

/*
 * Three tab states: the map, the offenders list, or empty.
 */
namespace GarneTec.Enums {
    public enum TabbedState {
        Map,
        OffendersList,
        IsEmpty
    }
}

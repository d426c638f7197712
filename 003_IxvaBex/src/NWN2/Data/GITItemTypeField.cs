/*
 * One member per kind of placed item; with no explicit values, numbering follows declaration order
 * from Item = 0 to PlacedEffect = 19.
 */
namespace IxvaBex.NWN2.Data
{
    public enum GITItemTypeField
    {
        Item,
        Trigger,
        Geometry,
        Point,
        Creature,
        Waypoint,
        Sound,
        Encounter,
        Door,
        Placeable,
        Label,
        Store,
        ItemGenerator,
        AreaOfEffect,
        StaticCamera,
        EnvironmentObject,
        Tree,
        Tile,
        Light,
        PlacedEffect,
    }
}

/*
 * Kinds of module resource, which INWN2GameResourceContainer uses to pick and check names.
 */
namespace IxvaBex.Data
{
    public enum ModuleResourceType
    {
        Area,
        Conversation,
        Script,
        Cutscene,
    }
}

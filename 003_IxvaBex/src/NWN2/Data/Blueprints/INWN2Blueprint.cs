/*
 * Contract for a blueprint: a template that is also serializable, with its storage level, comment,
 * template and resource references, and an explicit OEISerialize call. Every property here is
 * grouped under the Misc category.
 */
using DaltaVex.IO;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.Templates;

using OEILocalization;

namespace IxvaBex.NWN2.Data.Blueprints
{
    public interface INWN2Blueprint : INWN2Template, IOEISerializable
    {
        [OEICategory( typeof( IxvaBexResourceDummy ), "Misc" )]
        NWN2BlueprintLocationType BlueprintLocation { get; set; }
        [OEICategory( typeof( IxvaBexResourceDummy ), "Misc" )]
        string Comment { get; set; }
        [OEICategory( typeof( IxvaBexResourceDummy ), "Misc" )]
        OEIResRef TemplateResRef { get; set; }
        [OEICategory( typeof( IxvaBexResourceDummy ), "Misc" )]
        IResourceEntry Resource { get; set; }
        [OEICategory( typeof( IxvaBexResourceDummy ), "Misc" )]
        OEIResRef ResourceName { get; set; }

        void OEISerialize();
    }
}

/*
 * Describes one blueprint collection: its object type, the type constructed from GFF data, the
 * resource extension used to find its files, and an owner. NWN2BlueprintSet stores one of these in
 * each collection's Tag.
 */
using System;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.Data.Blueprints
{
    public class NWN2BlueprintSetInfoTuple
    {
        private NWN2ObjectType m_cType;
        private object m_oOwner;
        private Type m_cConstructorType;
        /// <summary>
        /// Starts empty, and the constructor sets it from its argument.
        /// </summary>
        private string m_sResourceExtension = string.Empty;

        public NWN2ObjectType ObjectType
        {
            get { return m_cType; }
            set { m_cType = value; }
        }

        public object Owner
        {
            get { return m_oOwner; }
            set { m_oOwner = value; }
        }

        public Type ConstructorType
        {
            get { return m_cConstructorType; }
            set { m_cConstructorType = value; }
        }

        public string ResourceExtension
        {
            get { return m_sResourceExtension; }
            set { m_sResourceExtension = value; }
        }

        /// <summary>
        /// The owner is not set here; it stays null until NWN2BlueprintSet.BlueprintOwner assigns
        /// it.
        /// </summary>
        public NWN2BlueprintSetInfoTuple( NWN2ObjectType cObjectType, Type cConstructorType, string sResourceExtension )
        {
            m_cType = cObjectType;
            m_cConstructorType = cConstructorType;
            m_sResourceExtension = sResourceExtension;
        }
    }
}

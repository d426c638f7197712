
/*
 * Callback shape for connector events, passing the conversation and the connector's event
 * arguments.
 */
namespace IxvaBex.NWN2.Data
{
    public delegate void ConversationConnectorEventHandler(NWN2GameConversation cConv, NWN2ConversationConnectorEventArgs eArgs);
}

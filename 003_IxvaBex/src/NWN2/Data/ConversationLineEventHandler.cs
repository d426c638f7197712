
/*
 * Callback shape for line events, passing the conversation and the line's event arguments.
 */
namespace IxvaBex.NWN2.Data
{
    public delegate void ConversationLineEventHandler(NWN2GameConversation cConv, NWN2ConversationLineEventArgs eArgs);
}

/*
 * Signature for handlers of graph events, which receive a GraphEvArgs.
 */
namespace CommClassLib.Events
{
    public delegate void GraphEvHandler(object sender, GraphEvArgs e);

}

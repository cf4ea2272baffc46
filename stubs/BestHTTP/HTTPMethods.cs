// Replacement of the BestHTTP library: MailUIManager only has `using BestHTTP;` and calls nothing, so this enum of request methods is what makes the namespace exist.
namespace BestHTTP
{
    public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }
}

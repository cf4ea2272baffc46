// Stand-in of Firebase Cloud Messaging: G15MainGame only has `using Firebase.Messaging;` and calls nothing, so this is the class that makes the namespace exist; no message or token ever arrives.
namespace Firebase.Messaging
{
    public static class FirebaseMessaging { }
}

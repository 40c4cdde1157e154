/*
 * Keeps Gmail credentials in one static dictionary keyed by user ID, shared by every caller in the
 * process. The static methods forward to throwaway instances.
 */
using Google.Apis.Auth.OAuth2;
using System.Collections.Generic;

namespace Infra.Email{
    public class GmailCredentialCache {
        static readonly Dictionary<string,UserCredential> credentials=new Dictionary<string, UserCredential>();

        public static UserCredential GetCredential(string userName) {
            return new GmailCredentialCache().getCredential(userName);
        }

        public static void RefreshCredential(UserCredential credential) {
            new GmailCredentialCache().refreshCredential(credential);
        }

        UserCredential getCredential(string userName) {
            // Returns null for an unknown user, which the authenticator takes as the signal to
            // build a new credential.
            return credentials.ContainsKey(userName)?credentials[userName]:null;
        }

        void refreshCredential(UserCredential credential) {
            // Replaces an existing entry or adds a new one, so each user has at most one cached
            // credential.
            if(credentials.ContainsKey(credential.UserId))
                credentials[credential.UserId]=credential;
            else credentials.Add(credential.UserId,credential);
        }
    }
}

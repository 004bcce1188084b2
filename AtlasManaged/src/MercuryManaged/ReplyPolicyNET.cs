/*
 * Disposable reply policy that holds no resources; its dispose pattern reaches only an empty
 * managed cleanup step.
 */
namespace MercuryManaged
{
    public class ReplyPolicyNET : System.IDisposable
    {
        public ReplyPolicyNET()
        {

        }

        private void OnDispose_ManagedResource()
        {

        }

        protected virtual void Dispose(bool bDisposing)
        {
            // When bDisposing is false, nothing runs.
            if (bDisposing)
            {
                OnDispose_ManagedResource();
                return;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

    }
}

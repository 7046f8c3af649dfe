using System.Collections;

namespace DORNEMEX.Pandaze
{
    /// <summary>
    /// The game's side of the store: each exchange with the store (entering it, refreshing what
    /// the user owns) runs as a transaction, a coroutine that ends when the store has answered.
    /// </summary>
    public static class Controlla
    {
        public enum TransactionState
        {
            PENDING,
            SUCCEEDED,
            FAILED
        }

        /// <summary>
        /// Run it to its end (yield it, or step it); then State tells how it went and Error why it
        /// failed. The work marks it failed through Fail; otherwise it succeeds when the work ends.
        /// </summary>
        public class Transaction : IEnumerator
        {
            private readonly string m_name;
            private IEnumerator m_work;
            private TransactionState m_state = TransactionState.PENDING;
            private string m_error;

            public Transaction(string name)
            {
                m_name = name;
            }

            internal void SetWork(IEnumerator work)
            {
                m_work = work;
            }

            public TransactionState State
            {
                get { return m_state; }
            }

            public string Error
            {
                get { return m_error; }
            }

            public bool IsDone()
            {
                return m_state != TransactionState.PENDING;
            }

            public void Fail(string error)
            {
                m_error = error;
                m_state = TransactionState.FAILED;
            }

            object IEnumerator.Current
            {
                get { return m_work.Current; }
            }

            bool IEnumerator.MoveNext()
            {
                if (IsDone())
                {
                    return false;
                }
                if (m_work.MoveNext())
                {
                    return true;
                }
                if (m_state == TransactionState.PENDING)
                {
                    m_state = TransactionState.SUCCEEDED;
                }
                return false;
            }

            void IEnumerator.Reset()
            {
            }

            public override string ToString()
            {
                return m_name;
            }
        }

        /// <summary>
        /// A transaction of the given work; the work receives it, so it can mark it failed.
        /// </summary>
        public static Transaction Begin(string name, System.Func<Transaction, IEnumerator> work)
        {
            Transaction t = new Transaction(name);
            t.SetWork(work(t));
            return t;
        }
    }
}

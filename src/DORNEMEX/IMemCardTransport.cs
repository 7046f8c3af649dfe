/*
 * Storage steps, each run as an enumerator: Init, Save by id, FlushSave, and Load by id.
 */
using System.Collections;

namespace DORNEMEX
{
	public interface IMemCardTransport
	{
		IEnumerator Init();
		IEnumerator Save(string save_id, string data);
		IEnumerator FlushSave();
		IEnumerator Load(string save_id);
	}
}

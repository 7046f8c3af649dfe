/*
 * Keeps a fixed pool of car hats for replays: Start hides them all and sizes the car index array,
 * ShowHat activates a hat and assigns its car, and each Update calls DoHatForCar for every active
 * hat. HideHat only deactivates, keeping the stored index.
 */
using DORNEMEX.Types;
using UnityEngine;

public class CarHatsReplayController : MonoSingleton<CarHatsReplayController>
{
	[SerializeField]
	private CarHat[] m_hats;
	
	private int[] m_car_idxs;

	private void update_hats()
	{
		if ((m_hats != null) && (m_car_idxs != null))
		{
			for (int i = 0; i < m_hats.Length; ++i)
			{
				var hat = m_hats[i];

				if ((hat != null) && hat.gameObject.activeInHierarchy)
				{
					hat.DoHatForCar(m_car_idxs[i]);
				}
			}
		}
	}

	// Use this for initialization
	private void Start()
	{
		// Index i pairs with hat i; entries stay 0 until ShowHat sets them.
		m_car_idxs = new int[m_hats.Length];

		foreach (var hat in m_hats)
		{
			hat.gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	private void Update()
	{
		update_hats();
	}

	private void OnEnable()
	{
		update_hats();
	}

	public static int GetHatCount()
	{
		return Instance.m_hats.Length;
	}

	public static void ShowHat(int hat_idx, int car_idx)
	{
		Instance.m_hats[hat_idx].gameObject.SetActive(true);
		Instance.m_car_idxs[hat_idx] = car_idx;
	}

	public static void HideHat(int hat_idx)
	{
		Instance.m_hats[hat_idx].gameObject.SetActive(false);
	}
}

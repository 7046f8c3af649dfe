using UnityEngine;

using RaceCameras;

public class CarHatsController : MonoBehaviour
{
	private JalvoTixMaster m_gm;
	private CarHat m_hat;

	// Update the "ahead car" at 4Hz. Arbitrary.
	private const float UPDATE_RATE = 0.25f;
	private float m_time;

	private int m_ahead_car_0 = -1;

	private void Start()
	{
		m_gm = JalvoTixMaster.GetGlobal();

		m_hat = GetComponentInChildren<CarHat>();
	}

	private void OnDisable()
	{
		// Clear out m_time so that on re-enable we update the ahead car first frame.
		m_time = 0;

		if (m_hat != null)
		{
			m_hat.ResetHat();
		}
	}

	private void Update()
	{
		if (RaceCameraPackage.Instance.GetMode() != RaceCameraPackage.CameraMode.SINGLE)
		{
			// This is the split screen one-for-each-viewport script, not a concern.
			return;
		}

		m_time += Time.deltaTime;

		if (m_time >= UPDATE_RATE)
		{
			PhysType.LPhysicsPacket packet = m_gm.GetPhysicsPacket();

			m_ahead_car_0 = packet.viewport[0].ahead_car0;

			m_time = 0;
		}

		// Runs every frame so fades and position follow the car between the slower ahead-car
		// reads.
		m_hat.DoHatForCar(m_ahead_car_0);
	}
}

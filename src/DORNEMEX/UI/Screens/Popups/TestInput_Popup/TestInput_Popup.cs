using System.Text;
using DORNEMEX.Input;
using DORNEMEX.UI.MachUI;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Popups.TestInput_Popup
{
   /// <summary>
   /// Shows, every frame, which of the game's controls one player holds down on the player's
   /// primary device, so a player can check a controller.
   /// </summary>
   public class TestInput_Popup : AMachScreen
   {
      [SerializeField]
      private TextMeshProUGUI m_title_text;
      [SerializeField]
      private TextMeshProUGUI m_input_text;

      /// <summary>
      /// -1 until the handler names the player: nothing is shown.
      /// </summary>
      private int m_player_idx = -1;

      protected override void mach_init()
      {
         m_msg_handler_registry.RegisterImmediateAction<int>("SetPlayerIdx", set_player_idx);
      }

      private void set_player_idx(int player_idx)
      {
         m_player_idx = player_idx;
         // Zero-based index, one-based text: index 1 shows "Player 2".
         m_title_text.text = "Player " + (player_idx + 1) + " Input Test";
      }

      private void Update()
      {
         if (m_player_idx < 0)
         {
            return;
         }

         IPlayerControls controls = InputSys.Global().GetPlayerControls(m_player_idx);
         if (!controls.HasPrimaryDevice())
         {
            m_input_text.text = "No controller";
            return;
         }

         IMGIInputDevice device = controls.GetPrimaryDevice();
         StringBuilder text = new StringBuilder(device.GetName());
         for (GameDigitalControlType c = 0; c < GameDigitalControlType.MAX; ++c)
         {
            if (device.GetButton(c))
            {
               text.Append("\n").Append(c.ToString());
            }
         }
         m_input_text.text = text.ToString();
      }
   }
}

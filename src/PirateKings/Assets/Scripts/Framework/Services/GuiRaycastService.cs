/*
 * Turns UI pointer input on or off by enabling or disabling GraphicRaycaster components, each
 * paired with a GuiRaycastGroup in a serializable entry. The group methods change only the entries
 * whose group equals the argument. Several entries may share one group and are then switched
 * together. The All methods change every entry whatever its group.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Services
{
	public class GuiRaycastService : IGuiRaycastService
	{
		private readonly GuiRaycastServiceData[] _guiRaycastServiceData;

		public GuiRaycastService(GuiRaycastServiceData[] guiRaycastServiceData)
		{
			_guiRaycastServiceData = guiRaycastServiceData;
		}

		// IGuiRaycastService.

		public void EnableGuiRaycastGroup(GuiRaycastGroup group)
		{
			foreach (GuiRaycastServiceData eventSystemData in _guiRaycastServiceData)
			{
				// Matching group entries do not stop the loop, so each one is switched.
				if (eventSystemData.GuiRaycastGroup == group)
				{
					eventSystemData.TurnOnRaycaster();
				}
			}
		}

		public void DisableGuiRaycastGroup(GuiRaycastGroup group)
		{
			foreach (GuiRaycastServiceData eventSystemData in _guiRaycastServiceData)
			{
				if (eventSystemData.GuiRaycastGroup == group)
				{
					eventSystemData.TurnOffRaycaster();
				}
			}
		}

		public void EnableAllGuiRaycastGroups()
		{
			foreach (GuiRaycastServiceData eventSystemData in _guiRaycastServiceData)
			{
				eventSystemData.TurnOnRaycaster();
			}
		}

		public void DisableAllGuiRaycastGroups()
		{
			foreach (GuiRaycastServiceData eventSystemData in _guiRaycastServiceData)
			{
				eventSystemData.TurnOffRaycaster();
			}
		}
	}

	[Serializable]
	public class GuiRaycastServiceData
	{
		/// <summary>
		/// Filled through Unity serialization, not code; this class only flips the raycaster's
		/// enabled flag.
		/// </summary>
		[SerializeField] private GraphicRaycaster _graphicRaycaster;
		[SerializeField] private GuiRaycastGroup _guiRaycastGroup;

		// Getters.

		public GuiRaycastGroup GuiRaycastGroup => _guiRaycastGroup;

		// Interface.

		public void TurnOffRaycaster()
		{
			// A disabled GraphicRaycaster stops its canvas from receiving pointer hits.
			_graphicRaycaster.enabled = false;
		}

		public void TurnOnRaycaster()
		{
			_graphicRaycaster.enabled = true;
		}
	}
}

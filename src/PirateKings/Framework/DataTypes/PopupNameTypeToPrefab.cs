/*
 * Serializable entry that pairs a popup name with its prefab object and the RectTransform layer it
 * belongs to; fields are set through Unity serialization and exposed read-only.
 */
namespace PirateKings.Framework.DataTypes
{
	using System;
	using UnityEngine;

	[Serializable]
	public class PopupNameTypeToPrefab
	{
		[SerializeField] 
		private PopupNamesType _popupName;

		[SerializeField] 
		private UnityEngine.Object _prefabObject;

		[SerializeField]
		private RectTransform _popupLayer;

		public PopupNamesType PopupName
		{
			get
			{
				return _popupName;
			}
		}

		public UnityEngine.Object PrefabObject
		{
			get
			{
				return _prefabObject;
			}
		}

		public RectTransform PopupLayer
		{
			get
			{
				return _popupLayer;
			}
		}
	}
}

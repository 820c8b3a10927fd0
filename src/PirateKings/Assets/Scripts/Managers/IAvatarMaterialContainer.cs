/*
 * Supplies the materials for drawing avatars and flags, with separate variants for regular
 * players, Facebook users, non-friend Facebook users, admins and the MyPirateAvatar icon, flag and
 * face parts.
 */
using UnityEngine;
namespace PirateKings.Assets.Scripts.Managers
{
	public interface IAvatarMaterialContainer
	{
		Material RegularMaterial { get; }
		Material FacebookMaterial { get; }
		Material MyPirateAvatarIconsMaterial { get; }
        Material MyPirateAvatarFlagsMaterial { get; }
        Material MyPirateAvatarFlagMaterial { get; }
        Material MyPirateAvatarFaceMaterial { get; }
        Material NonFriendFacebookMaterial { get; }
		Material AdminMaterial { get; }
		Material RegularFlagMaterial { get; }
		Material AdminFlagMaterial { get; }
	}
}

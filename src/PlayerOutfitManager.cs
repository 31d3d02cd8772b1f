using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dresses the players of the game scene: gives a player the body models it lacks, picks its body
/// type and paints the uniform texture in the team's colours. Lives on the AppManager object, so
/// built textures are kept across games.
/// </summary>
public class PlayerOutfitManager : MonoBehaviour
{
	/// <summary>
	/// One PlayerModelInfo prefab per EBodyType, in the enum's order.
	/// </summary>
	public GameObject[] bodyTypePrefabs;

	private const int UNIFORM_TEXTURE_SIZE = 64;

	private Dictionary<UniformData, Texture2D> uniformTextures = new Dictionary<UniformData, Texture2D>();

	/// <summary>
	/// Run once at boot: forgets textures built for earlier uniforms.
	/// </summary>
	public IEnumerator Init()
	{
		uniformTextures.Clear();
		yield return null;
	}

	/// <summary>
	/// Dresses the game scene's pitcher as the current pitcher of the pitching team, after a
	/// pitching change.
	/// </summary>
	public void UpdatePitcher(GameData game)
	{
		if (GameplayManager.Instance == null || GameplayManager.Instance.fieldingManager == null || game == null)
		{
			return;
		}
		PlayerData pitcherData = game.PitcherToUseForUniformTexture;
		if (pitcherData != null)
		{
			Dress(GameplayManager.Instance.fieldingManager.Pitcher, pitcherData, game.PitchingTeamUniform);
		}
	}

	/// <summary>
	/// Gives the player his body models if he lacks them, the body type of the one he plays (the
	/// first type while he plays no one yet) and the uniform's texture.
	/// </summary>
	public void Dress(Player player, PlayerData data, UniformData uniform)
	{
		if (player == null)
		{
			return;
		}
		if (player.BodyTypeModels.Count == 0)
		{
			AddBodyTypes(player);
		}
		if (player.BodyTypeModels.Count > 0)
		{
			// The player data has no body type, so the ID picks one: the same player always looks
			// the same.
			player.SetBodyType(data == null ? (EBodyType)0 : (EBodyType)((data.ID.GetHashCode() & 0x7fffffff) % System.Enum.GetValues(typeof(EBodyType)).Length));
		}
		if (data != null)
		{
			player.Init(data);
		}
		if (uniform != null)
		{
			player.SetBodyTexture(GetUniformTexture(uniform));
		}
	}

	private void AddBodyTypes(Player player)
	{
		if (bodyTypePrefabs == null)
		{
			return;
		}
		foreach (GameObject prefab in bodyTypePrefabs)
		{
			GameObject model = (GameObject)Instantiate(prefab);
			PlayerModelInfo info = model.GetComponent<PlayerModelInfo>();
			if (info != null)
			{
				player.AddBodyType(info);
			}
		}
	}

	/// <summary>
	/// The texture is laid out in horizontal bands: jersey, sleeves, undershirt sleeves, the four
	/// trims, number and number outline, cap and cap brim, cap logo.
	/// </summary>
	private Texture2D GetUniformTexture(UniformData uniform)
	{
		Texture2D texture;
		if (uniformTextures.TryGetValue(uniform, out texture))
		{
			return texture;
		}
		Color32[] bands = new Color32[] {
			uniform.JerseyGeneralColor32, uniform.JerseySleevesColor32, uniform.UndershirtSleevesColor32,
			uniform.JerseyTrim1Color32, uniform.JerseyTrim2Color32, uniform.JerseyTrim3Color32, uniform.JerseyTrim4Color32,
			uniform.JerseyNumberColor32, uniform.JerseyNumberOutlineColor32,
			uniform.CapGeneralColor32, uniform.CapBrimColor32, uniform.CapLogoColor32,
		};
		Color32[] pixels = new Color32[UNIFORM_TEXTURE_SIZE * UNIFORM_TEXTURE_SIZE];
		for (int y = 0; y < UNIFORM_TEXTURE_SIZE; y++)
		{
			Color32 color = bands[y * bands.Length / UNIFORM_TEXTURE_SIZE];
			for (int x = 0; x < UNIFORM_TEXTURE_SIZE; x++)
			{
				pixels[y * UNIFORM_TEXTURE_SIZE + x] = color;
			}
		}
		texture = new Texture2D(UNIFORM_TEXTURE_SIZE, UNIFORM_TEXTURE_SIZE, TextureFormat.ARGB32, false);
		texture.SetPixels32(pixels);
		texture.Apply(false, false);
		uniformTextures[uniform] = texture;
		return texture;
	}
}

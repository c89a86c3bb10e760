using UnityEngine;

/// <summary>
/// One block of an enemy: its colour and health, shown through GeometryHealth.
/// </summary>
public class BoxEnemy : MonoBehaviour
{
	public enum BlockColor { Red, White, Yellow, Rainbow }

	static Color[] bodyColors = { new Color(0.9f, 0.15f, 0.1f, 1f), new Color(1f, 1f, 1f, 1f), new Color(1f, 0.85f, 0.1f, 1f), new Color(0.6f, 0.3f, 1f, 1f) };
	// Rainbow blocks take click damage as red ones.
	static Artifact.ArtifactType[] clickDamage = { Artifact.ArtifactType.ClickDamageRed, Artifact.ArtifactType.ClickDamageWhite, Artifact.ArtifactType.ClickDamageYellow, Artifact.ArtifactType.ClickDamageRed };
	static Artifact.ArtifactType[] goldFind = { Artifact.ArtifactType.GoldFindRed, Artifact.ArtifactType.GoldFindWhite, Artifact.ArtifactType.GoldFindYellow, Artifact.ArtifactType.GoldFindRainbowBlock };
	static string[] killStats = { "Total Red Kills", "Total White Kills", "Total Gold Kills", "Total Rainbow Kills" };

	public BlockColor blockColor;

	double health, maxHealth;
	GeometryHealth geometryHealth;

	// Called by Arena on the inactive clone, so GeometryHealth.Awake paints the body colour.
	internal void Setup(BlockColor color, double hp)
	{
		blockColor = color;
		health = maxHealth = hp;
		geometryHealth = GetComponent<GeometryHealth>();
		geometryHealth.bodyColor = bodyColors[(int)color];
	}

	public bool IsAlive()
	{
		return health > 0;
	}

	public void ApplyClickDamage(double damage, HeroWeapons.WeaponType weaponType)
	{
		if (!IsAlive())
			return;
		health -= damage * Artifacts.GetArtifact(clickDamage[(int)blockColor]).GetModValue();
		if (IsAlive())
		{
			geometryHealth.SetHealthNormalized((float)(health / maxHealth));
			return;
		}

		double gold = maxHealth / 15 * Heroes.GetGoldFindMultiplier() * Artifacts.GetGoldFindMultiplier() * Artifacts.GetArtifact(goldFind[(int)blockColor]).GetModValue();
		if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.GoldRush))
			gold *= Artifacts.GetGoldRushMultiplier();
		Stats.Instance.GetStat("Total Kills").value++;
		Stats.Instance.GetStat(killStats[(int)blockColor]).value++;
		VirtualPS.Sparks(transform.position, weaponType, VirtualPS.SparkType.small, 0f);
		Arena.OnBlockKilled(this, gold);
		// Inactive at once, so rays and projectiles pass through until the destroy.
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
}

/*
 * Models one upgrade in a tree of upgrades bought with time cubes. A static table built once holds
 * per-type Data: cost curve, value curve, level cap and prerequisites. Each instance keeps its own
 * level and two cached flags: whether it is locked, and whether anything requiring it is owned.
 * Start wires instances together through onArtifactChanged, so buying or selling one makes
 * dependents recompute their lock and prerequisites recompute whether they may be sold to zero.
 * Every artifact must be reachable through Artifacts.GetArtifact before Start runs, and ToJson and
 * FromJson persist only the type and level.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using UnityEngine.Events;

public class Artifact
{
    public class ArtifactEvent : UnityEvent { }
    /// <summary>
    /// Raised when the level, the lock state or the dependent-owned flag changes, and after
    /// FromJson; neighbouring artifacts subscribe to it in Start.
    /// </summary>
    public ArtifactEvent onArtifactChanged = new ArtifactEvent();

    /// <summary>
    /// Values index dataList and Total sizes it, so Total must stay last and each value before it
    /// needs an entry in the static constructor; a missing entry leaves null, and any member that
    /// reads its Data throws.
    /// </summary>
    public enum ArtifactType
    {
        Unknown,
        GoldFind,
        GoldFindRed,
        GoldFindWhite,
        GoldFindYellow,
        StartWave,
        TimeCubeChance,
        TimeCubeFind,
        BossTimer,
        EnemiesToAdvance,
        GoldFindRainbowBlock,
        RainbowBallGoldMinutes,
        RainbowBallChance,
        RainbowConvertRed,
        RainbowEnemyChance,
        RainbowConvertWhite,
        RainbowConvertYellow,
        DamageTargeted,
        DamageTargetedParticleBall,
        DamageTargetedRocketLauncher,
        DamageTargetedSpreadRifle,
        DamageTargetedFlakCannon,
        DamageTargetedPulsePistol,
        ClickDamageRed,
        ClickDamageWhite,
        ClickDamageYellow,
        ClickDamage,
        CriticalStrikeChance,
        CriticalStrikeMultiplier,
        AbilityDuration_1,
        AbilityDuration_2,
        AbilityCooldown_1,
        AbilityCooldown_2,
        SpreadShots,
        RapidFire,
        TeamWork,
        Overcharge,
        AugmentedAim,
        ExplosiveShot,
        DimensionShift,
        GoldRush,
        TeamDPS,
        PulsePistolDPS,
        FlakCannonDPS,
        SpreadRifleDPS,
        RocketLauncherDPS,
        ParticleBallDPS,
        RocketSplashDiagonal,
        NeverMissFlak,
        NeverMissSpread,
        ConvertWhiteToRed,
        ConvertYellowToWhite,
        ParticleCollider,
        StartingGold,
        Total
    }

    public class Data
    {
        /// <summary>
        /// When set, replaces the linear baseValue + incValue × level in GetModValue; it receives
        /// the row and the level being asked about.
        /// </summary>
        public delegate double CustomModValue(Data data, uint level);
        /// <summary>
        /// When set, turns the mod value into display text in GetEffectString instead of the
        /// default "#,##0" format.
        /// </summary>
        public delegate string CustomEffectString(double value);

        /// <summary>
        /// Levels up to bendStartLevel follow the normal cost curve; above it, GetNewUpgradeCost
        /// interpolates toward bendEndCost. A bendStartLevel of 0 turns the bend off.
        /// </summary>
        public uint bendStartLevel;
        public ulong bendEndCost;
        public double baseCost;
        public double upgradeMultiplier;
        public double upgradeExponent;
        public double upgradeExponentScale;
        public uint maxLevel;
        public double baseValue;
        public double incValue;
        /// <summary>
        /// Every listed type must reach level 1 before this one unlocks; an empty array means it
        /// starts unlocked.
        /// </summary>
        public ArtifactType[] requires;

        public CustomModValue customModValue;
        public CustomEffectString customEffectString;

        /// <summary>
        /// The defaults give a geometric cost, baseCost × 5^level, with no bend; rows that need
        /// another curve override fields afterwards.
        /// </summary>
        public Data(double baseCost, uint maxLevel, double baseValue, double incValue, ArtifactType[] requires)
        {
            this.baseCost = baseCost;
            this.maxLevel = maxLevel;
            this.baseValue = baseValue;
            this.incValue = incValue;
            this.requires = requires;

            customModValue = null;
            customEffectString = null;

            upgradeMultiplier = 5;
            upgradeExponent = 0;
            upgradeExponentScale = 1;

            bendStartLevel = 0;
            bendEndCost = 100000;
        }

        public void SetBend(uint bendStartLevel, ulong bendEndCost)
        {
            this.bendStartLevel = bendStartLevel;
            this.bendEndCost = bendEndCost;
        }
    }

    /// <summary>
    /// One row per ArtifactType, shared by all instances and filled by the static constructor
    /// before any instance uses it.
    /// </summary>
    static Data[] dataList = new Data[(int)ArtifactType.Total];

    static Artifact()
    {
        dataList[(int)ArtifactType.Unknown] = new Data(1, 1, 1, 1, new ArtifactType[0]);


        // With exponent 3, scale 1.5 and multiplier 1, the cost at level L is ceil(((L + 1) /
        // 1.5)³): level 0 gives ceil(0.30) = 1, and level 62 gives 42³ = 74,088, after which the
        // bend takes over toward 300,000.
        dataList[(int)ArtifactType.StartWave] = new Data(1, 200, 1, 10, new ArtifactType[0]);
        dataList[(int)ArtifactType.StartWave].upgradeExponent = 3;
        dataList[(int)ArtifactType.StartWave].upgradeExponentScale = 1.5;
        dataList[(int)ArtifactType.StartWave].upgradeMultiplier = 1;
        dataList[(int)ArtifactType.StartWave].SetBend(62, 300000);

        dataList[(int)ArtifactType.TimeCubeChance] = new Data(2, 75, 25, 1, new ArtifactType[] { ArtifactType.StartWave });
        dataList[(int)ArtifactType.TimeCubeChance].upgradeMultiplier = 1.125;

        // Exponent 0 selects the geometric curve: the cost is ceil(10 × 3^L), so 10 at level 0 and
        // 90 at level 2.
        dataList[(int)ArtifactType.TimeCubeFind] = new Data(10, 10, 0, 10, new ArtifactType[] { ArtifactType.TimeCubeChance });
        dataList[(int)ArtifactType.TimeCubeFind].upgradeMultiplier = 3;

        dataList[(int)ArtifactType.BossTimer] = new Data(1, 30, 30, 1, new ArtifactType[] { ArtifactType.StartWave });
        dataList[(int)ArtifactType.BossTimer].upgradeMultiplier = 1.3;

        // A negative incValue makes the value fall with level: 10 − 1 × 3 = 7 at level 3.
        dataList[(int)ArtifactType.EnemiesToAdvance] = new Data(10, 5, 10, -1, new ArtifactType[] { ArtifactType.BossTimer });



        // The cost is floor(ceil((L + 0.25)³) × 1.08): level 3 gives ceil(34.33) = 35, times 1.08
        // is 37.8, floored to 37.
        dataList[(int)ArtifactType.GoldFind] = new Data(0.25, 100, 0, 3, new ArtifactType[0]);
        dataList[(int)ArtifactType.GoldFind].upgradeExponent = 3;
        dataList[(int)ArtifactType.GoldFind].upgradeMultiplier = 1.08;

        dataList[(int)ArtifactType.GoldFindRed] = new Data(0.25, 100, 1, 1, new ArtifactType[] { ArtifactType.GoldFind });
        dataList[(int)ArtifactType.GoldFindRed].upgradeExponent = 3;
        dataList[(int)ArtifactType.GoldFindRed].upgradeMultiplier = 1;
        dataList[(int)ArtifactType.GoldFindRed].SetBend(41, 400000);

        dataList[(int)ArtifactType.GoldFindWhite] = new Data(0.25, 100, 1, 1, new ArtifactType[] { ArtifactType.GoldFindRed });
        dataList[(int)ArtifactType.GoldFindWhite].upgradeExponent = 3;
        dataList[(int)ArtifactType.GoldFindWhite].upgradeMultiplier = 10;
        dataList[(int)ArtifactType.GoldFindWhite].SetBend(19, 500000);

        dataList[(int)ArtifactType.GoldFindYellow] = new Data(0.25, 100, 1, 1, new ArtifactType[] { ArtifactType.GoldFindWhite });
        dataList[(int)ArtifactType.GoldFindYellow].upgradeExponent = 3;
        dataList[(int)ArtifactType.GoldFindYellow].upgradeMultiplier = 25;
        dataList[(int)ArtifactType.GoldFindYellow].SetBend(14, 1000000);

        dataList[(int)ArtifactType.GoldFindRainbowBlock] = new Data(0.25, 100, 1, 1, new ArtifactType[] { ArtifactType.GoldFindYellow });
        dataList[(int)ArtifactType.GoldFindRainbowBlock].upgradeExponent = 3;
        dataList[(int)ArtifactType.GoldFindRainbowBlock].upgradeMultiplier = 30;
        dataList[(int)ArtifactType.GoldFindRainbowBlock].SetBend(13, 1000000);

        dataList[(int)ArtifactType.RainbowBallGoldMinutes] = new Data(15, 10, 5, 1, new ArtifactType[] { ArtifactType.GoldFindRainbowBlock });
        dataList[(int)ArtifactType.RainbowBallGoldMinutes].SetBend(7, 4000000);

        dataList[(int)ArtifactType.StartingGold] = new Data(1, 200, 1000, 10, new ArtifactType[] { ArtifactType.GoldFind });
        dataList[(int)ArtifactType.StartingGold].upgradeExponent = 3;
        dataList[(int)ArtifactType.StartingGold].upgradeExponentScale = 1.5;
        dataList[(int)ArtifactType.StartingGold].upgradeMultiplier = 1;
        dataList[(int)ArtifactType.StartingGold].SetBend(62, 350000);


        dataList[(int)ArtifactType.RainbowBallChance] = new Data(10, 5, 0, 10, new ArtifactType[] { ArtifactType.StartingGold });

        dataList[(int)ArtifactType.RainbowConvertRed] = new Data(15, 20, 0, 1, new ArtifactType[] { ArtifactType.RainbowBallChance });
        dataList[(int)ArtifactType.RainbowConvertRed].SetBend(5, 2600000);

        dataList[(int)ArtifactType.RainbowEnemyChance] = new Data(20, 5, 5, 1, new ArtifactType[] { ArtifactType.RainbowConvertRed });

        dataList[(int)ArtifactType.RainbowConvertWhite] = new Data(25, 20, 0, 1, new ArtifactType[] { ArtifactType.RainbowEnemyChance });
        dataList[(int)ArtifactType.RainbowConvertWhite].SetBend(4, 3750000);

        // Rows with two prerequisites unlock only once both are owned, joining two chains at their
        // ends.
        dataList[(int)ArtifactType.RainbowConvertYellow] = new Data(10000, 1, 0, 1, new ArtifactType[] { ArtifactType.RainbowBallGoldMinutes, ArtifactType.RainbowConvertWhite });




        dataList[(int)ArtifactType.DamageTargeted] = new Data(1, 10, 0, 10, new ArtifactType[0]);

        dataList[(int)ArtifactType.ClickDamageRed] = new Data(3, 10, 1, 1, new ArtifactType[] { ArtifactType.DamageTargeted });

        dataList[(int)ArtifactType.ClickDamageWhite] = new Data(6, 10, 1, 1, new ArtifactType[] { ArtifactType.ClickDamageRed });

        dataList[(int)ArtifactType.CriticalStrikeChance] = new Data(9, 5, 0, 1, new ArtifactType[] { ArtifactType.ClickDamageWhite });

        dataList[(int)ArtifactType.CriticalStrikeMultiplier] = new Data(12, 5, 0, 1, new ArtifactType[] { ArtifactType.CriticalStrikeChance });

        dataList[(int)ArtifactType.ClickDamageYellow] = new Data(15, 10, 1, 1, new ArtifactType[] { ArtifactType.CriticalStrikeMultiplier });

        dataList[(int)ArtifactType.DamageTargetedFlakCannon] = new Data(2, 10, 1, 1, new ArtifactType[] { ArtifactType.DamageTargeted });

        dataList[(int)ArtifactType.DamageTargetedParticleBall] = new Data(4, 10, 1, 1, new ArtifactType[] { ArtifactType.DamageTargetedFlakCannon });

        dataList[(int)ArtifactType.DamageTargetedRocketLauncher] = new Data(6, 10, 1, 1, new ArtifactType[] { ArtifactType.DamageTargetedParticleBall });

        dataList[(int)ArtifactType.DamageTargetedSpreadRifle] = new Data(8, 10, 1, 1, new ArtifactType[] { ArtifactType.DamageTargetedRocketLauncher });

        dataList[(int)ArtifactType.DamageTargetedPulsePistol] = new Data(10, 10, 1, 1, new ArtifactType[] { ArtifactType.DamageTargetedSpreadRifle });

        dataList[(int)ArtifactType.ClickDamage] = new Data(10000, 1, 1, 1, new ArtifactType[] { ArtifactType.ClickDamageYellow, ArtifactType.DamageTargetedPulsePistol });


        // The value is 1 + 0.2 × level, so 100 purchases give 21. A scale of 10 keeps early costs
        // low: ceil(((L + 1) / 10)³) stays 1 through level 9.
        dataList[(int)ArtifactType.TeamDPS] = new Data(1, 495, 1, 0.2, new ArtifactType[0]);
        dataList[(int)ArtifactType.TeamDPS].upgradeExponent = 3;
        dataList[(int)ArtifactType.TeamDPS].upgradeExponentScale = 10;
        dataList[(int)ArtifactType.TeamDPS].upgradeMultiplier = 1;

        dataList[(int)ArtifactType.ParticleBallDPS] = new Data(1, 499, 1, 1, new ArtifactType[] { ArtifactType.TeamDPS });
        dataList[(int)ArtifactType.ParticleBallDPS].upgradeExponent = 3;
        dataList[(int)ArtifactType.ParticleBallDPS].upgradeExponentScale = 10;
        dataList[(int)ArtifactType.ParticleBallDPS].upgradeMultiplier = 1;

        dataList[(int)ArtifactType.RocketLauncherDPS] = new Data(1, 499, 1, 1, new ArtifactType[] { ArtifactType.ParticleBallDPS });
        dataList[(int)ArtifactType.RocketLauncherDPS].upgradeExponent = 3;
        dataList[(int)ArtifactType.RocketLauncherDPS].upgradeExponentScale = 10;
        dataList[(int)ArtifactType.RocketLauncherDPS].upgradeMultiplier = 1;

        dataList[(int)ArtifactType.SpreadRifleDPS] = new Data(1, 499, 1, 1, new ArtifactType[] { ArtifactType.RocketLauncherDPS });
        dataList[(int)ArtifactType.SpreadRifleDPS].upgradeExponent = 3;
        dataList[(int)ArtifactType.SpreadRifleDPS].upgradeExponentScale = 10;
        dataList[(int)ArtifactType.SpreadRifleDPS].upgradeMultiplier = 1;

        dataList[(int)ArtifactType.FlakCannonDPS] = new Data(1, 499, 1, 1, new ArtifactType[] { ArtifactType.SpreadRifleDPS });
        dataList[(int)ArtifactType.FlakCannonDPS].upgradeExponent = 3;
        dataList[(int)ArtifactType.FlakCannonDPS].upgradeExponentScale = 10;
        dataList[(int)ArtifactType.FlakCannonDPS].upgradeMultiplier = 1;

        dataList[(int)ArtifactType.PulsePistolDPS] = new Data(1, 499, 1, 1, new ArtifactType[] { ArtifactType.FlakCannonDPS });
        dataList[(int)ArtifactType.PulsePistolDPS].upgradeExponent = 3;
        dataList[(int)ArtifactType.PulsePistolDPS].upgradeExponentScale = 10;
        dataList[(int)ArtifactType.PulsePistolDPS].upgradeMultiplier = 1;

        dataList[(int)ArtifactType.RocketSplashDiagonal] = new Data(5, 1, 0, 1, new ArtifactType[] { ArtifactType.TeamDPS });

        dataList[(int)ArtifactType.NeverMissFlak] = new Data(10, 1, 0, 1, new ArtifactType[] { ArtifactType.RocketSplashDiagonal });

        dataList[(int)ArtifactType.ConvertWhiteToRed] = new Data(15, 5, 0, 1, new ArtifactType[] { ArtifactType.NeverMissFlak });

        dataList[(int)ArtifactType.ParticleCollider] = new Data(20, 1, 1, 1, new ArtifactType[] { ArtifactType.ConvertWhiteToRed });

        dataList[(int)ArtifactType.NeverMissSpread] = new Data(25, 1, 0, 1, new ArtifactType[] { ArtifactType.ParticleCollider });

        dataList[(int)ArtifactType.ConvertYellowToWhite] = new Data(10000, 1, 0, 1, new ArtifactType[] { ArtifactType.PulsePistolDPS, ArtifactType.NeverMissSpread });



        dataList[(int)ArtifactType.AbilityDuration_1] = new Data(1, 15, 0, 1, new ArtifactType[0]);
        dataList[(int)ArtifactType.AbilityDuration_1].SetBend(7, 2250000);

        dataList[(int)ArtifactType.SpreadShots] = new Data(2, 7, 3, 1, new ArtifactType[] { ArtifactType.AbilityDuration_1 });

        dataList[(int)ArtifactType.AbilityCooldown_1] = new Data(4, 25, 0, 1, new ArtifactType[] { ArtifactType.SpreadShots });
        dataList[(int)ArtifactType.AbilityCooldown_1].SetBend(6, 2000000);

        dataList[(int)ArtifactType.Overcharge] = new Data(6, 5, 5, 1, new ArtifactType[] { ArtifactType.AbilityCooldown_1 });

        dataList[(int)ArtifactType.ExplosiveShot] = new Data(8, 5, 3, 1, new ArtifactType[] { ArtifactType.Overcharge });

        dataList[(int)ArtifactType.AbilityDuration_2] = new Data(10, 15, 0, 1, new ArtifactType[] { ArtifactType.ExplosiveShot });
        dataList[(int)ArtifactType.AbilityDuration_2].SetBend(6, 4000000);

        dataList[(int)ArtifactType.RapidFire] = new Data(2, 10, 10, 1, new ArtifactType[] { ArtifactType.AbilityDuration_1 });

        dataList[(int)ArtifactType.GoldRush] = new Data(4, 2, 2, 1, new ArtifactType[] { ArtifactType.RapidFire });

        // Uses a fractional step of 1.5 + 0.1 × level, so 2.0 at the cap of 5, shown with one
        // decimal by its effect string.
        dataList[(int)ArtifactType.AugmentedAim] = new Data(6, 5, 1.5, 0.1, new ArtifactType[] { ArtifactType.GoldRush });

        dataList[(int)ArtifactType.AbilityCooldown_2] = new Data(8, 25, 0, 1, new ArtifactType[] { ArtifactType.AugmentedAim });
        dataList[(int)ArtifactType.AbilityCooldown_2].SetBend(5, 2000000);

        dataList[(int)ArtifactType.TeamWork] = new Data(10, 4, 2, 1, new ArtifactType[] { ArtifactType.AbilityCooldown_2 });

        dataList[(int)ArtifactType.DimensionShift] = new Data(1000, 5, 5, 1, new ArtifactType[] { ArtifactType.TeamWork, ArtifactType.AbilityDuration_2 });



        // StartingGold ignores baseValue and incValue: level L looks up the HP of arena L × 10 + 1
        // and returns two thirds of it, so level 2 uses arena 21. Level 0 returns 0 without
        // touching Arena.
        dataList[(int)ArtifactType.StartingGold].customModValue = (Data data, uint level) =>
        {
            if (level == 0) return 0;

            ulong arenaIndex = level * 10u + 1u;
            double theoreticalHP = Arena.GetArenaHP((int)arenaIndex);
            return theoreticalHP / 15 * 10;
        };

        // One shared delegate formats the large-valued rows through ClickerUtils.FormatValue.
        Data.CustomEffectString formatValue = (double value) => { return ClickerUtils.FormatValue(value); };
        dataList[(int)ArtifactType.PulsePistolDPS].customEffectString = formatValue;
        dataList[(int)ArtifactType.FlakCannonDPS].customEffectString = formatValue;
        dataList[(int)ArtifactType.SpreadRifleDPS].customEffectString = formatValue;
        dataList[(int)ArtifactType.RocketLauncherDPS].customEffectString = formatValue;
        dataList[(int)ArtifactType.ParticleBallDPS].customEffectString = formatValue;
        dataList[(int)ArtifactType.StartingGold].customEffectString = formatValue;

        // Small TeamDPS values keep one decimal, for example 1.2 at level 1, which the default
        // "#,##0" would round to 1; from 100 up it uses FormatValue.
        dataList[(int)ArtifactType.TeamDPS].customEffectString = (double value) =>
        {
            if (value < 100) return value.ToString("0.0");

            return ClickerUtils.FormatValue(value);
        };

        dataList[(int)ArtifactType.AugmentedAim].customEffectString = (double value) => { return value.ToString("0.0"); };
    }

    /// <summary>
    /// Selects the Data row; FromJson can replace it.
    /// </summary>
    ArtifactType artifactType;

    /// <summary>
    /// The obscured types hold the stored level and lock flag and convert implicitly to uint and
    /// bool wherever the code compares or returns them.
    /// </summary>
    ObscuredUInt level = 0;
    /// <summary>
    /// Stays locked until RecalculateIsLocked runs in Start.
    /// </summary>
    ObscuredBool isLocked = true;

    /// <summary>
    /// Cached result of RecalculateDependentUpgradeIsOwned; CanSell reads it to stop a prerequisite
    /// dropping to level 0 under an owned dependent.
    /// </summary>
    bool dependentUpgradeIsOwned = false;

    public Artifact(ArtifactType artifactType)
    {
        this.artifactType = artifactType;
    }

    /// <summary>
    /// Runs once per instance after all artifacts exist. It first computes its own flags, then
    /// subscribes both ways: to its prerequisites, so their purchases can unlock it, and to every
    /// artifact that lists it as a prerequisite, so their purchases change whether it may be sold.
    /// </summary>
    public void Start()
    {
        RecalculateIsLocked();
        for (int i = 0; i < dataList[(int)artifactType].requires.Length; i++)
        {
            ArtifactType requiredArtifactType = dataList[(int)artifactType].requires[i];
            Artifacts.GetArtifact(requiredArtifactType).onArtifactChanged.AddListener(OnRequiredArtifactChanged);
        }

        RecalculateDependentUpgradeIsOwned();
        // There is no reverse table, so dependents are found by scanning every type and asking
        // RequiresArtifact.
        for (int i = 0; i < (int)ArtifactType.Total; i++)
        {
            Artifact dependentArtifact = Artifacts.GetArtifact((ArtifactType)i);
            if (dependentArtifact.RequiresArtifact(artifactType))
            {
                dependentArtifact.onArtifactChanged.AddListener(OnDependentArtifactChanged);
            }
        }
    }

    void OnRequiredArtifactChanged()
    {
        RecalculateIsLocked();
    }

    void OnDependentArtifactChanged()
    {
        RecalculateDependentUpgradeIsOwned();
    }

    ulong GetOldUpgradeCost()
    {
        return GetOldUpgradeCost(level);
    }

    /// <summary>
    /// upgradeExponent chooses between two curves: a polynomial floor(ceil(((L + baseCost) /
    /// scale)^exponent) × multiplier), or, when the exponent is 0, a geometric ceil(multiplier^L ×
    /// baseCost). The level passed is the current level, so the result prices the next purchase.
    /// </summary>
    public ulong GetOldUpgradeCost(uint checkLevel)
    {
        Data data = dataList[(int)artifactType];

        if (data.upgradeExponent != 0)
        {
            return (ulong)Math.Floor(Math.Ceiling(Math.Pow((checkLevel + data.baseCost) / data.upgradeExponentScale, data.upgradeExponent)) * data.upgradeMultiplier);
        }
        else
        {
            return (ulong)(Math.Ceiling(Math.Pow(data.upgradeMultiplier, checkLevel) * data.baseCost));
        }
    }

    public ulong GetNewUpgradeCost()
    {
        return GetNewUpgradeCost(level);
    }

    /// <summary>
    /// Applies the bend. With no bend, or at or below bendStartLevel, the base curve is used
    /// unchanged; above it the cost runs in a straight line from the base cost at bendStartLevel
    /// toward bendEndCost.
    /// </summary>
    public ulong GetNewUpgradeCost(uint checkLevel)
    {
        Data data = dataList[(int)artifactType];

        if (data.bendStartLevel == 0 || checkLevel <= data.bendStartLevel)
        {
            return GetOldUpgradeCost(checkLevel);
        }

        double bendBase = GetOldUpgradeCost(data.bendStartLevel);

        // t reaches 1 at maxLevel − 1, the last level that can be bought. For StartWave, level 131
        // gives t = 69 / 137 ≈ 0.50 and a cost near 188,000, and level 199 gives t = 1, exactly
        // 300,000. Mathf.Lerp clamps t to 0..1, and the float result is truncated to ulong.
        float t = ((float)(checkLevel - data.bendStartLevel)) / (((float)(data.maxLevel - data.bendStartLevel)) - 1f);
        return (ulong)Mathf.Lerp((float)bendBase, data.bendEndCost, t);
    }

    /// <summary>
    /// Refunds what the current level cost: BuyUpgrade charges GetNewUpgradeCost(level) before
    /// incrementing, so a level-3 artifact was bought at the level-2 price.
    /// </summary>
    public ulong GetSellUpgradeValue()
    {
        if (level == 0) return 0;

        return GetNewUpgradeCost(level - 1);
    }

    public double GetModValue()
    {
        return GetModValue(level);
    }

    /// <summary>
    /// Returns the linear baseValue + incValue × level unless the row has customModValue; callers
    /// can pass any level, such as the next one, to preview an effect.
    /// </summary>
    public double GetModValue(uint checkLevel)
    {
        Data data = dataList[(int)artifactType];
        if (data.customModValue != null)
        {
            return data.customModValue(data, checkLevel);
        }
        else
        {
            return data.baseValue + (data.incValue * checkLevel);
        }

    }

    public uint GetLevel()
    {
        return level;
    }

    public uint GetMaxLevel()
    {
        return dataList[(int)artifactType].maxLevel;
    }

    public bool IsLocked()
    {
        return isLocked;
    }

    /// <summary>
    /// Unlocked when there are no prerequisites or every prerequisite is above level 0; one unowned
    /// prerequisite keeps it locked.
    /// </summary>
    void RecalculateIsLocked()
    {
        bool oldIsLocked = isLocked;

        isLocked = true;

        if (dataList[(int)artifactType].requires.Length == 0)
        {
            isLocked = false;
        }
        else
        {
            int satisfied = 0;
            for (int i = 0; i < dataList[(int)artifactType].requires.Length; i++)
            {
                ArtifactType requiredArtifactType = dataList[(int)artifactType].requires[i];
                if (Artifacts.GetArtifact(requiredArtifactType).GetLevel() > 0)
                {
                    satisfied++;
                }
            }

            isLocked = (satisfied < dataList[(int)artifactType].requires.Length);
        }

        // Raising the event only on an actual change lets the mutual subscriptions settle instead
        // of re-triggering each other.
        if (oldIsLocked != isLocked)
        {
            onArtifactChanged.Invoke();
        }
    }

    /// <summary>
    /// A maxLevel of 0 counts as no cap; otherwise the cap is inclusive.
    /// </summary>
    public bool IsMaxUpgraded()
    {
        if (GetMaxLevel() == 0) return false;

        return level >= GetMaxLevel();
    }

    public Data GetData()
    {
        return dataList[(int)artifactType];
    }

    /// <summary>
    /// Does nothing when locked, capped or unaffordable. The price is read at the old level, the
    /// level rises, then the cubes are removed and the event tells dependents to unlock and
    /// prerequisites that a dependent is now owned.
    /// </summary>
    public void BuyUpgrade()
    {
        if (isLocked) return;
        if (IsMaxUpgraded()) return;

        ulong cost = GetNewUpgradeCost();
        if (!NewGamePlus.CanAfford(cost)) return;

        level++;
        NewGamePlus.RemoveTimeCubes(cost);
        VirtualPS.ArtifactBuy();

        onArtifactChanged.Invoke();
    }

    /// <summary>
    /// The refund is read before the level drops, since GetSellUpgradeValue depends on the current
    /// level.
    /// </summary>
    public void SellUpgrade()
    {
        if (!CanSell()) return;

        ulong cost = GetSellUpgradeValue();
        level--;
        NewGamePlus.RefundTimeCubes(cost);
        VirtualPS.ArtifactSell();

        onArtifactChanged.Invoke();
    }

    /// <summary>
    /// Any level above 1 can always be sold. The last level is kept while something requiring this
    /// artifact is owned, so owned dependents never sit on a level-0 prerequisite.
    /// </summary>
    public bool CanSell()
    {
        if (GetLevel() == 0) return false;
        if (GetLevel() == 1 && DependentUpgradeIsOwned()) return false;

        return true;
    }

    public bool DependentUpgradeIsOwned()
    {
        return dependentUpgradeIsOwned;
    }

    /// <summary>
    /// Public so it can be rerun from outside; it stops at the first owned dependent and raises the
    /// event only when the flag flips.
    /// </summary>
    public void RecalculateDependentUpgradeIsOwned()
    {
        bool oldDependentUpgradeIsOwned = dependentUpgradeIsOwned;
        dependentUpgradeIsOwned = false;
        for (int i = 0; i < (int)ArtifactType.Total; i++)
        {
            Artifact dependentArtifact = Artifacts.GetArtifact((ArtifactType)i);
            if (dependentArtifact.RequiresArtifact(artifactType) && dependentArtifact.GetLevel() > 0)
            {
                dependentUpgradeIsOwned = true;
                break;
            }
        }

        if (oldDependentUpgradeIsOwned != dependentUpgradeIsOwned)
        {
            onArtifactChanged.Invoke();
        }
    }

    /// <summary>
    /// True when the given type appears in this artifact's requires list, found by a linear scan of
    /// at most two entries.
    /// </summary>
    public bool RequiresArtifact(ArtifactType dependentArtifactType)
    {
        ArtifactType[] requires = dataList[(int)artifactType].requires;
        for (int i = 0; i < requires.Length; i++)
        {
            if (requires[i] == dependentArtifactType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lowers the level by one with no refund and no CanSell check, then notifies listeners.
    /// </summary>
    public void RemoveUpgrade()
    {
        level--;
        onArtifactChanged.Invoke();
    }

    /// <summary>
    /// Resets only the level: nothing is refunded and no event is raised here.
    /// </summary>
    public void Respec()
    {
        level = 0;
    }

    public string GetEffectString()
    {
        return GetEffectString(level);
    }

    /// <summary>
    /// The parameter shadows the field, so this formats the value at the given level: a custom
    /// string when the row has one, otherwise "#,##0", which turns 12345 into "12,345".
    /// </summary>
    public string GetEffectString(uint level)
    {
        Data data = dataList[(int)artifactType];

        if (data.customEffectString != null)
        {
            return data.customEffectString(GetModValue(level));
        }

        return GetModValue(level).ToString("#,##0");
    }

    /// <summary>
    /// Stores the type as an int and the level as a float, the number form JSONObject holds.
    /// </summary>
    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject();

        json.AddField("artifactType", (int)artifactType);
        json.AddField("level", (float)level);

        return json;
    }

    /// <summary>
    /// Restores the type as well as the level, so the record decides which Data row this instance
    /// uses; the event lets listeners refresh from the loaded level.
    /// </summary>
    public void FromJson(JSONObject json)
    {
        artifactType = (ArtifactType)((int)json["artifactType"].n);
        level = (uint)(json["level"].n);

        onArtifactChanged.Invoke();
    }
}

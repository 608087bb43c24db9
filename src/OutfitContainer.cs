/*
 * Turns outfit indices into art loaded from Resources, either as plain sprites or as Anima2D
 * SpriteMesh assets, and packs the pieces into small holder classes. Hat, head and leg indices go
 * straight into the asset path. A body index is first looked up in a fixed table that names the
 * torso and arm assets to load together. Each call loads the assets again and keeps nothing.
 * Resources.Load returns null when no asset exists at a path, so an unknown hat, head or legs
 * index yields null parts rather than an error.
 */
using System;
using UnityEngine;
using Anima2D;

public class OutfitContainer
{
    /// <summary>
    /// Nine body outfits, so valid body indices are 0 to 8; any other index throws
    /// IndexOutOfRangeException. Several outfits reuse the same arm assets: index 6 maps to torso6,
    /// plech5 and predplech0.
    /// </summary>
    private Tuple<int, int, int>[] BodyCombinations = new Tuple<int, int, int>[9];

    public OutfitContainer()
    {
        InitializeBodyCombinations();
    }

    void InitializeBodyCombinations()
    {
        BodyCombinations[0] = new Tuple<int, int, int>(0, 0, 0);
        BodyCombinations[1] = new Tuple<int, int, int>(1, 1, 0);
        BodyCombinations[2] = new Tuple<int, int, int>(2, 2, 0);
        BodyCombinations[3] = new Tuple<int, int, int>(3, 3, 1);
        BodyCombinations[4] = new Tuple<int, int, int>(4, 4, 2);
        BodyCombinations[5] = new Tuple<int, int, int>(5, 5, 0);
        BodyCombinations[6] = new Tuple<int, int, int>(6, 5, 0);
        BodyCombinations[7] = new Tuple<int, int, int>(7, 5, 0);
        BodyCombinations[8] = new Tuple<int, int, int>(8, 5, 0);
    }

    public Sprite GetHatSprite(int index)
    {
        return Resources.Load<Sprite>("Dude/New/Sprites/Hat/hat" + index);
    }

    public SpriteMesh GetHatMesh(int index)
    {
        return Resources.Load<SpriteMesh>("Dude/new/AnimaMeshes/Hat/hat" + index); 
    }

    public Sprite GetHeadSprite(int index)
    {
        return Resources.Load<Sprite>("Dude/New/Sprites/Head/head" + index);
    }

    public SpriteMesh GetHeadMesh(int index)
    {
        return Resources.Load<SpriteMesh>("Dude/new/AnimaMeshes/Head/head" + index);
    }

    //0 - torso index, 1 - plech index, 2 - predplech index
    public BodySpriteContainer GetBodySprites(int index)
    {
        var container = BodyCombinations[index];
        var torso = Resources.Load<Sprite>("Dude/New/Sprites/Torso/torso" + container.First);
        var farPlech = Resources.Load<Sprite>("Dude/New/Sprites/FarHand/plech" + container.Second);
        var farPredplech = Resources.Load<Sprite>("Dude/New/Sprites/FarHand/predplech" + container.Third);
        var nearPlech = Resources.Load<Sprite>("Dude/New/Sprites/NearHand/plech" + container.Second);
        var nearPredplech = Resources.Load<Sprite>("Dude/New/Sprites/NearHand/predplech" + container.Third);

        return new BodySpriteContainer(torso, farPlech, farPredplech, nearPlech, nearPredplech);
    }

    /// <summary>
    /// Same table lookup as GetBodySprites, but loads meshes. The far and near arms share one plech
    /// number and one predplech number.
    /// </summary>
    public BodyMeshContainer GetBodyMeshes(int index)
    {
        var container = BodyCombinations[index];
        var torso = Resources.Load<SpriteMesh>("Dude/new/AnimaMeshes/Torso/torso" + container.First);
        var farPlech = Resources.Load<SpriteMesh>("Dude/new/AnimaMeshes/FarHand/plech" + container.Second);
        var farPredplech = Resources.Load<SpriteMesh>("Dude/new/AnimaMeshes/FarHand/predplech" + container.Third);
        var nearPlech = Resources.Load<SpriteMesh>("Dude/new/AnimaMeshes/NearHand/plech" + container.Second);
        var nearPredplech = Resources.Load<SpriteMesh>("Dude/new/AnimaMeshes/NearHand/predplech" + container.Third);

        return new BodyMeshContainer(torso, farPlech, farPredplech, nearPlech, nearPredplech);
    }

    public LegsSpriteContainer GetLegsSprites(int index)
    {
        var farBedro = Resources.Load<Sprite>("Dude/New/Sprites/FarLeg/bedro" + index);
        var farStopa = Resources.Load<Sprite>("Dude/New/Sprites/FarLeg/stopa" + index);
        var nearBedro = Resources.Load<Sprite>("Dude/New/Sprites/NearLeg/bedro" + index);
        var nearStopa = Resources.Load<Sprite>("Dude/New/Sprites/NearLeg/stopa" + index);

        return new LegsSpriteContainer(farBedro, farStopa, nearBedro, nearStopa);
    }

    /// <summary>
    /// Legs need no table: the index is appended directly to all four paths.
    /// </summary>
    public LegsMeshContainer GetLegsMeshes(int index)
    {
        var farBedro = Resources.Load<SpriteMesh>("Dude/New/AnimaMeshes/FarLeg/bedro" + index);
        var farStopa = Resources.Load<SpriteMesh>("Dude/New/AnimaMeshes/FarLeg/stopa" + index);
        var nearBedro = Resources.Load<SpriteMesh>("Dude/New/AnimaMeshes/NearLeg/bedro" + index);
        var nearStopa = Resources.Load<SpriteMesh>("Dude/New/AnimaMeshes/NearLeg/stopa" + index);

        return new LegsMeshContainer(farBedro, farStopa, nearBedro, nearStopa);
    }
}
/// <summary>
/// Holder for one body outfit's sprites. Its properties have private setters and are set only in
/// the constructor.
/// </summary>
public class BodySpriteContainer
{
    public BodySpriteContainer(Sprite Torso, Sprite FarPlech, Sprite FarPredplech,
       Sprite NearPlech, Sprite NearPredplech)
    {
        this.Torso = Torso;
        this.FarPlech = FarPlech;
        this.FarPredplech = FarPredplech;
        this.NearPlech = NearPlech;
        this.NearPredplech = NearPredplech;
    }

    public Sprite Torso { get; private set; }
    public Sprite FarPlech { get; private set; }
    public Sprite FarPredplech { get; private set; }
    public Sprite NearPlech { get; private set; }
    public Sprite NearPredplech { get; private set; }
}

/// <summary>
/// Holder for one legs outfit. Unlike the body holders, its fields are public and can be reassigned
/// after construction.
/// </summary>
public class LegsSpriteContainer
{
    public Sprite FarBedro;
    public Sprite FarStopa;
    public Sprite NearBedro;
    public Sprite NearStopa;

    public LegsSpriteContainer(Sprite FarBedro, Sprite FarStopa, Sprite NearBedro, Sprite NearStopa)
    {
        this.FarBedro = FarBedro;
        this.FarStopa = FarStopa;
        this.NearBedro = NearBedro;
        this.NearStopa = NearStopa;
    }
}

/// <summary>
/// Mesh counterpart of BodySpriteContainer, filled by GetBodyMeshes and read by
/// Initializator.LoadOutfit.
/// </summary>
public class BodyMeshContainer
{
    public BodyMeshContainer(SpriteMesh Torso, SpriteMesh FarPlech, SpriteMesh FarPredplech,
       SpriteMesh NearPlech, SpriteMesh NearPredplech)
    {
        this.Torso = Torso;
        this.FarPlech = FarPlech;
        this.FarPredplech = FarPredplech;
        this.NearPlech = NearPlech;
        this.NearPredplech = NearPredplech;
    }

    public SpriteMesh Torso { get; private set; }
    public SpriteMesh FarPlech { get; private set; }
    public SpriteMesh FarPredplech { get; private set; }
    public SpriteMesh NearPlech { get; private set; }
    public SpriteMesh NearPredplech { get; private set; }
}

public class LegsMeshContainer
{
    public SpriteMesh FarBedro;
    public SpriteMesh FarStopa;
    public SpriteMesh NearBedro;
    public SpriteMesh NearStopa;

    public LegsMeshContainer(SpriteMesh FarBedro, SpriteMesh FarStopa, SpriteMesh NearBedro, SpriteMesh NearStopa)
    {
        this.FarBedro = FarBedro;
        this.FarStopa = FarStopa;
        this.NearBedro = NearBedro;
        this.NearStopa = NearStopa;
    }
}

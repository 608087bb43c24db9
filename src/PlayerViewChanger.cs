/*
 * Shows a team's players and lets the user pick one and step through hat, head, body and legs
 * outfit pieces. ChangeTeam loads sprites for every player and selects player 0. Initialize wires
 * the player switch buttons and the next and previous part buttons. Each part change writes the
 * new index into the current PlayerInfo, swaps sprites on the current PlayerView and raises
 * OnBodyPartChange, which TeamConfigurator answers by saving the team. PlayerViews, PlayerSwitches
 * and TeamPlayers are matched by index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using FootballFight;


public class PlayerViewChanger : MonoBehaviour
{

    OutfitContainer OutfitContainer;

    public TeamInfo CurrentTeam;
    private PlayerView CurrentPlayerView;
    public PlayerInfo CurrentPlayerInfo;

    /// <summary>
    /// PlayerViews[i] displays CurrentTeam.TeamPlayers[i].
    /// </summary>
    [SerializeField] private List<PlayerView> PlayerViews;

    /// <summary>
    /// PlayerSwitches[i] selects player i. The selected switch is moved under CurrentPlayerPanel
    /// and made non-interactable, and the others are kept under TeamPanel.
    /// </summary>
    [SerializeField] private List<Button> PlayerSwitches;

    [SerializeField] private RectTransform TeamPanel;
    [SerializeField] private RectTransform CurrentPlayerPanel;

    [SerializeField] private List<Button> NextPartButtons;
    [SerializeField] private List<Button> PrevPartButtons;

    /// <summary>
    /// Index of the selected player. The switch handlers and ChangeTeam read it to know which
    /// switch to send back to TeamPanel.
    /// </summary>
    private int CurrentPlayerIndex;

    /// <summary>
    /// Rebuilt from the selected player's saved indices whenever the player or team changes. Their
    /// Value is what the part changes step and store.
    /// </summary>
    public MasterScript.CircleInt HatIterator;
    public MasterScript.CircleInt HeadIterator;
    public MasterScript.CircleInt BodyIterator;
    public MasterScript.CircleInt LegsIterator;

    public event EventHandler<EventArgs> OnBodyPartChange=delegate { };

    public event EventHandler<IndexArgs> OnPlayerChange=delegate { };


    /// <summary>
    /// Adds listeners to every button, so a second call would make each click act twice.
    /// TeamConfigurator calls it once, after its first ChangeTeam.
    /// </summary>
    public void Initialize ()
    {
        // Starts with player 0 selected, which is the same state ChangeTeam leaves.
        PlayerSwitches[0].interactable = false;
        CurrentPlayerView = PlayerViews[0];

        OutfitContainer = new OutfitContainer();

        for (int i = 0; i < PlayerSwitches.Count; i++)
        {
            // Copied on each iteration so every lambda keeps its own switch index.
            int index = i;
            int parentIndex = 0;

            PlayerSwitches[i].onClick.AddListener(

                            () =>
                            {
                                PlayerSwitches[CurrentPlayerIndex].interactable = true;
                                PlayerSwitches[index].interactable = false;

                                // The clicked switch's sibling index is read before any
                                // reparenting, and the outgoing switch is placed at that same
                                // index, so the two switches trade places. Example: switch 0
                                // selected, then switch 3 clicked while at sibling 2; switch 0
                                // lands at sibling 2 in TeamPanel and switch 3 moves under
                                // CurrentPlayerPanel.
                                parentIndex = PlayerSwitches[index].GetComponent<RectTransform>().GetSiblingIndex();
                                // worldPositionStays is false, so the switch keeps its local
                                // transform values relative to its new parent.
                                PlayerSwitches[CurrentPlayerIndex].GetComponent<RectTransform>().SetParent(TeamPanel, false);
                                PlayerSwitches[CurrentPlayerIndex].GetComponent<RectTransform>().SetSiblingIndex(parentIndex);

                                PlayerSwitches[index].GetComponent<RectTransform>().SetParent(CurrentPlayerPanel, false);

                                CurrentPlayerIndex = index;
                                CurrentPlayerInfo = CurrentTeam.TeamPlayers[index];

                                CurrentPlayerView = PlayerViews[index];

                                // Rebuilt so the part buttons step from the newly selected
                                // player's saved indices. Each part passes its own second
                                // argument.
                                HatIterator = new MasterScript.CircleInt(CurrentPlayerInfo.HatIterator, 3);
                                HeadIterator = new MasterScript.CircleInt(CurrentPlayerInfo.HeadIterator, 7);
                                BodyIterator = new MasterScript.CircleInt(CurrentPlayerInfo.BodyIterator, 9);
                                LegsIterator = new MasterScript.CircleInt(CurrentPlayerInfo.LegsIterator, 2);

                                // TeamConfigurator forwards this index to
                                // PlayerStatsShop.ChangePlayer.
                                OnPlayerChange(this, new IndexArgs(CurrentPlayerIndex));

                            }
                            );
        }

        //Выбор следующего элемента костюма каждой из частей гардероба
        NextPartButtons[0].onClick.AddListener(

                    () =>
                    {
                        ChangeHat(1);
                        OnBodyPartChange(this, new EventArgs());
                    }
                    );

        NextPartButtons[1].onClick.AddListener(

                    () =>
                    {
                        ChangeHead(1);
                        OnBodyPartChange(this, new EventArgs());
                    }
                    );
        NextPartButtons[2].onClick.AddListener(

                    () =>
                    {
                        ChangeBody(1);
                        OnBodyPartChange(this, new EventArgs());
                    }
                    );
        NextPartButtons[3].onClick.AddListener(

                    () =>
                    {
                        ChangeLegs(1);
                        OnBodyPartChange(this, new EventArgs());
                    }
                    );

        // Previous buttons mirror the next buttons, using the same part order (0 hat, 1 head, 2
        // body, 3 legs) and stepping by -1.
        PrevPartButtons[0].onClick.AddListener(

                    () =>
                    {
                        ChangeHat(-1);
                        OnBodyPartChange(this, new EventArgs());
                    }
                    );

        PrevPartButtons[1].onClick.AddListener(

                    () =>
                    {
                        ChangeHead(-1);
                        OnBodyPartChange(this, new EventArgs());
                    }
                    );
        PrevPartButtons[2].onClick.AddListener(

                    () =>
                    {
                        ChangeBody(-1);
                        OnBodyPartChange(this, new EventArgs());
                    }
                    );
        PrevPartButtons[3].onClick.AddListener(

                    () =>
                    {
                        ChangeLegs(-1);
                        OnBodyPartChange(this, new EventArgs());
                    }
                    );
    }

    /// <summary>
    /// Switches the display to NewTeam. It returns the selection to player 0, rebuilds the part
    /// iterators from player 0's saved indices and reloads every player's outfit. It requires at
    /// least five PlayerSwitches and as many PlayerViews as the team has players.
    /// </summary>
    public void ChangeTeam(TeamInfo NewTeam)
    {
        CurrentTeam = NewTeam;
        CurrentPlayerInfo = NewTeam.TeamPlayers[0];

        // TeamConfigurator calls this before Initialize, so the container may not exist yet.
        if (OutfitContainer == null)
        {
            OutfitContainer = new OutfitContainer();
        }

        int parentIndex = 0;

        // Switch 0 only has to move back into CurrentPlayerPanel when another player was selected.
        // When player 0 is already selected, the panels are already arranged correctly.
        if (CurrentPlayerIndex != 0)
        {
            // The returning switch takes switch 0's slot in the team panel.
            parentIndex = PlayerSwitches[0].GetComponent<RectTransform>().GetSiblingIndex();
            PlayerSwitches[CurrentPlayerIndex].GetComponent<RectTransform>().SetParent(TeamPanel, false);
            PlayerSwitches[CurrentPlayerIndex].GetComponent<RectTransform>().SetSiblingIndex(parentIndex);

            PlayerSwitches[0].GetComponent<RectTransform>().SetParent(CurrentPlayerPanel, false);
        }

        CurrentPlayerIndex = 0;
        CurrentPlayerInfo = CurrentTeam.TeamPlayers[CurrentPlayerIndex];

        CurrentPlayerView = PlayerViews[CurrentPlayerIndex];

        // Only indices 1 to 4 are re-enabled, so PlayerSwitches must have at least five entries.
        PlayerSwitches[CurrentPlayerIndex].interactable = false;
        for (int i = 1; i < 5; i++)
        {
            PlayerSwitches[i].interactable = true;
        }

        HatIterator = new MasterScript.CircleInt(CurrentPlayerInfo.HatIterator, 3);
        HeadIterator = new MasterScript.CircleInt(CurrentPlayerInfo.HeadIterator, 7);
        BodyIterator = new MasterScript.CircleInt(CurrentPlayerInfo.BodyIterator, 9);
        LegsIterator = new MasterScript.CircleInt(CurrentPlayerInfo.LegsIterator, 2);

        // Loads every player's saved outfit, not just the selected one, so all figures match the
        // new team.
        for (int i = 0; i < NewTeam.TeamPlayers.Count; i++)
        {
            LoadOutfit(CurrentTeam.TeamPlayers[i], PlayerViews[i]);
        }
        // Raised after CurrentPlayerInfo is set, so TeamConfigurator can pass player 0 to
        // PlayerStatsShop.
        OnPlayerChange(this, new IndexArgs(CurrentPlayerIndex));
    }


    /// <summary>
    /// Steps the hat iterator by indexDelta and stores the resulting Value in the current
    /// PlayerInfo so that saving keeps it. It then shows that hat on the current view. Head, body
    /// and legs follow the same pattern.
    /// </summary>
    private void ChangeHat(int indexDelta)
    {

        HatIterator.Value += indexDelta;

        CurrentPlayerInfo.HatIterator = HatIterator.Value;

        CurrentPlayerView.Hat.sprite = OutfitContainer.GetHatSprite(HatIterator.Value);
    }

    private void ChangeHead(int indexDelta)
    {
        HeadIterator.Value += indexDelta;
        CurrentPlayerInfo.HeadIterator = HeadIterator.Value;

        CurrentPlayerView.Head.sprite = OutfitContainer.GetHeadSprite(HeadIterator.Value);
    }

    /// <summary>
    /// A single body index selects a set of torso and arm sprites, which are applied together.
    /// </summary>
    private void ChangeBody(int indexDelta)
    {
        BodyIterator.Value += indexDelta;
        CurrentPlayerInfo.BodyIterator = BodyIterator.Value;

        var BodyContainer = OutfitContainer.GetBodySprites(BodyIterator.Value);
        CurrentPlayerView.Telo.sprite = BodyContainer.Torso;
        CurrentPlayerView.FarPlech.sprite = BodyContainer.FarPlech;
        CurrentPlayerView.FarPredplech.sprite = BodyContainer.FarPredplech;
        CurrentPlayerView.NearPlecho.sprite = BodyContainer.NearPlech;
        CurrentPlayerView.NearPredplech.sprite = BodyContainer.NearPredplech;
    }

    /// <summary>
    /// A single legs index sets both the Bedro and Stopa sprites on each side.
    /// </summary>
    private void ChangeLegs(int indexDelta)
    {
        LegsIterator.Value += indexDelta;
        CurrentPlayerInfo.LegsIterator = LegsIterator.Value;

        var LegsContainer = OutfitContainer.GetLegsSprites(LegsIterator.Value);
        CurrentPlayerView.FarBedro.sprite = LegsContainer.FarBedro;
        CurrentPlayerView.FarStopa.sprite = LegsContainer.FarStopa;
        CurrentPlayerView.NearBedro.sprite = LegsContainer.NearBedro;
        CurrentPlayerView.NearStopa.sprite = LegsContainer.NearStopa;
    }

    /// <summary>
    /// Applies a player's four saved indices directly to a view without touching the iterators, so
    /// it can load players other than the selected one.
    /// </summary>
    private void LoadOutfit(PlayerInfo playerInfo, PlayerView playerView)
    {
        var Hat = OutfitContainer.GetHatSprite(playerInfo.HatIterator);
        var Head = OutfitContainer.GetHeadSprite(playerInfo.HeadIterator);
        var BodyContainer = OutfitContainer.GetBodySprites(playerInfo.BodyIterator);
        var LegsContainer = OutfitContainer.GetLegsSprites(playerInfo.LegsIterator);

        playerView.FarPlech.sprite = BodyContainer.FarPlech;
        playerView.FarPredplech.sprite = BodyContainer.FarPredplech;
        playerView.FarBedro.sprite = LegsContainer.FarBedro;
        playerView.FarStopa.sprite = LegsContainer.FarStopa;
        playerView.Telo.sprite = BodyContainer.Torso;
        playerView.NearStopa.sprite = LegsContainer.NearStopa;
        playerView.NearBedro.sprite = LegsContainer.NearBedro;
        playerView.Head.sprite = Head;
        playerView.Hat.sprite = Hat;
        playerView.NearPlecho.sprite = BodyContainer.NearPlech;
        playerView.NearPredplech.sprite = BodyContainer.NearPredplech;
    }

}

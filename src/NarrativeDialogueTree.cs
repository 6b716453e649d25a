using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for building combinatorial dialogues for narrative scenes where only two girls are in the scene.
/// </summary>
public static class NarrativeDialogueTree
{
	/// <summary>
	/// The first encounter dialog. This is dialog chains that can occur when either girl encounters another one for the first time in-game.
	/// The keys are the girls that has been found:
	/// 
	/// firstEncounterDialog[currentGirl][encounteredGirl]
	/// </summary>
	private static Dictionary<PPG, Dictionary<PPG, System.Func<DialogueBuilder>>> firstEncounterDialog = new Dictionary<PPG, Dictionary<PPG, Func<DialogueBuilder>>>()
	{
		{PPG.Blossom, new Dictionary<PPG, Func<DialogueBuilder>>()
			{
				{PPG.Bubbles, firstEncounterBlossomToBubbles},
			}
		},
		{PPG.Bubbles, new Dictionary<PPG, Func<DialogueBuilder>>()
			{
				{PPG.Buttercup, firstEncounterBubblesToButtercup},
			}
		},
		{PPG.Buttercup, new Dictionary<PPG, Func<DialogueBuilder>>()
			{
				{PPG.Blossom, firstEncounterButtercupToBlossom},
			}
		},
	};

	/// <summary>
	/// The second encounter dialog. This is dialog chains that can occur after both girls has been encountered (i.e. the third girl is being introduced.
	/// The keys follow the same pattern as with firstEncounterDialog.
	/// </summary>
	private static Dictionary<PPG, Dictionary<PPG, System.Func<DialogueBuilder>>> secondEncounterDialog = new Dictionary<PPG, Dictionary<PPG, Func<DialogueBuilder>>>()
	{
		{PPG.Blossom, new Dictionary<PPG, Func<DialogueBuilder>>()
			{
				{PPG.Bubbles, secondEncounterBlossomToBubbles},
				{PPG.Buttercup, secondEncounterBlossomToButtercup},
			}
		},
		{PPG.Bubbles, new Dictionary<PPG, Func<DialogueBuilder>>()
			{
				{PPG.Blossom, secondEncounterBubblesToBlossom},
				{PPG.Buttercup, secondEncounterBubblesToButtercup},
			}
		},
		{PPG.Buttercup, new Dictionary<PPG, Func<DialogueBuilder>>()
			{
				{PPG.Blossom, secondEncounterButtercupToBlossom},
				{PPG.Bubbles, secondEncounterButtercupToBubbles},
			}
		}
	};

	/// <summary>
	/// Does the dialog between girls.
	/// </summary>
	/// <param name="_to">To.</param>
	public static void DoDialogBetweenCurrentAnd(PPG _to, AudioClip _startVO, Action _onComplete)
	{
		// The active girl is the "from" key; the girl being met is the inner key, so only the
		// pairs listed in the two tables can be looked up.
		PPG from = PlayerManager.GetActiveGirl();

		DialogueBuilder dg = null;

		// The unlocked count picks the table: with one girl unlocked the first-encounter table is
		// used, with two the second-encounter one. Any other count leaves dg null and nothing
		// plays, and _onComplete is never called in that case.
		if(PlayerManager.NumberofGirlUnlocked() == 1)
		{
			// The indexer throws KeyNotFoundException for a pair not listed; the first-encounter
			// table holds only one partner per girl (Blossom to Bubbles, Bubbles to Buttercup,
			// Buttercup to Blossom), so the unlock order must follow that cycle.
			dg = firstEncounterDialog[from][_to]();
		}
		else if(PlayerManager.NumberofGirlUnlocked() == 2)
		{
			// Every ordered pair of two different girls is listed here, but asking a girl to meet
			// herself still throws.
			dg = secondEncounterDialog[from][_to]();
		}

		if(dg != null)
		{
			// The start voice-over, one second delay and completion callback are set before Go so
			// they apply to this run.
			dg.dialogueStartVO = _startVO;
			dg.SetDelay(1);
			dg.OnComplete(_onComplete);
			dg.Go();
		}
	}

	/// <summary>
	/// The first encounter blossom to bubbles.
	/// </summary>
	private static DialogueBuilder firstEncounterBlossomToBubbles()
	{
		// Each builder method returns a fresh DialogueBuilder, so the table holds factories rather
		// than shared instances and a chain can be replayed.
		DialogueBuilder dg = new DialogueBuilder();

		// AddAsCurrentGirl lines are spoken by whichever girl is active; the other speaker is
		// named explicitly, which matches the inner key of the table this method is stored under.
		dg.AddAsCurrentGirl("NarrativeDialogue/$first_encounter_blossom_to_bubbles_1")
		.Add(DialogueSpeaker.Bubbles, "NarrativeDialogue/$first_encounter_blossom_to_bubbles_2")
		.AddAsCurrentGirl("NarrativeDialogue/$first_encounter_blossom_to_bubbles_3");

		return dg;
	}

	/// <summary>
	/// The first encounter bubbles to buttercup.
	/// </summary>
	private static DialogueBuilder firstEncounterBubblesToButtercup()
	{
		DialogueBuilder dg = new DialogueBuilder();

		dg.AddAsCurrentGirl("NarrativeDialogue/$first_encounter_bubbles_to_buttercup_1")
		.Add(DialogueSpeaker.Buttercup, "NarrativeDialogue/$first_encounter_bubbles_to_buttercup_2")
		.AddAsCurrentGirl("NarrativeDialogue/$first_encounter_bubbles_to_buttercup_3");

		return dg;
	}

	/// <summary>
	/// The first encounter buttercup to blossom.
	/// </summary>
	private static DialogueBuilder firstEncounterButtercupToBlossom()
	{
		DialogueBuilder dg = new DialogueBuilder();

		dg.AddAsCurrentGirl("NarrativeDialogue/$first_encounter_buttercup_to_blossom_1")
		.Add(DialogueSpeaker.Blossom, "NarrativeDialogue/$first_encounter_buttercup_to_blossom_2")
		.AddAsCurrentGirl("NarrativeDialogue/$first_encounter_buttercup_to_blossom_3")
		.Add(DialogueSpeaker.Blossom, "NarrativeDialogue/$first_encounter_buttercup_to_blossom_4");

		return dg;
	}

	/// <summary>
	/// The second encounter blossom to bubbles.
	/// </summary>
	private static DialogueBuilder secondEncounterBlossomToBubbles()
	{
		DialogueBuilder dg = new DialogueBuilder();

		// Lines 3 and 4 are both spoken by the active girl back to back.
		dg.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_blossom_to_bubbles_1")
		.Add(DialogueSpeaker.Bubbles, "NarrativeDialogue/$second_encounter_blossom_to_bubbles_2")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_blossom_to_bubbles_3")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_blossom_to_bubbles_4");

		return dg;
	}

	/// <summary>
	/// The second encounter blossom to buttercup.
	/// </summary>
	private static DialogueBuilder secondEncounterBlossomToButtercup()
	{
		DialogueBuilder dg = new DialogueBuilder();

		dg.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_blossom_to_buttercup_1")
		.Add(DialogueSpeaker.Buttercup, "NarrativeDialogue/$second_encounter_blossom_to_buttercup_2")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_blossom_to_buttercup_3")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_blossom_to_buttercup_4");

		return dg;
	}

	/// <summary>
	/// The second encounter bubbles to blossom.
	/// </summary>
	private static DialogueBuilder secondEncounterBubblesToBlossom()
	{
		DialogueBuilder dg = new DialogueBuilder();

		dg.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_bubbles_to_blossom_1")
		.Add(DialogueSpeaker.Blossom, "NarrativeDialogue/$second_encounter_bubbles_to_blossom_2")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_bubbles_to_blossom_3")
		.Add(DialogueSpeaker.Blossom, "NarrativeDialogue/$second_encounter_bubbles_to_blossom_4")
		.Add(DialogueSpeaker.Blossom, "NarrativeDialogue/$second_encounter_bubbles_to_blossom_5")
		.Add(DialogueSpeaker.Blossom, "NarrativeDialogue/$second_encounter_bubbles_to_blossom_6");

		return dg;
	}

	/// <summary>
	/// The second encounter bubbles to buttercup.
	/// </summary>
	private static DialogueBuilder secondEncounterBubblesToButtercup()
	{
		DialogueBuilder dg = new DialogueBuilder();

		dg.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_bubbles_to_buttercup_1")
		.Add(DialogueSpeaker.Buttercup, "NarrativeDialogue/$second_encounter_bubbles_to_buttercup_2")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_bubbles_to_buttercup_3")
		.Add(DialogueSpeaker.Buttercup, "NarrativeDialogue/$second_encounter_bubbles_to_buttercup_4")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_bubbles_to_buttercup_5")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_bubbles_to_buttercup_6");

		return dg;
	}

	/// <summary>
	/// The second encounter buttercup to blossom.
	/// </summary>
	private static DialogueBuilder secondEncounterButtercupToBlossom()
	{
		DialogueBuilder dg = new DialogueBuilder();

		dg.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_buttercup_to_blossom_1")
		.Add(DialogueSpeaker.Blossom, "NarrativeDialogue/$second_encounter_buttercup_to_blossom_2")
		.Add(DialogueSpeaker.Blossom, "NarrativeDialogue/$second_encounter_buttercup_to_blossom_3")
		.Add(DialogueSpeaker.Blossom, "NarrativeDialogue/$second_encounter_buttercup_to_blossom_4");

		return dg;
	}

	/// <summary>
	/// The second encounter buttercup to bubbles.
	/// </summary>
	private static DialogueBuilder secondEncounterButtercupToBubbles()
	{
		DialogueBuilder dg = new DialogueBuilder();

		dg.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_buttercup_to_bubbles_1")
		.Add(DialogueSpeaker.Bubbles, "NarrativeDialogue/$second_encounter_buttercup_to_bubbles_2")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_buttercup_to_bubbles_3")
		.Add(DialogueSpeaker.Bubbles, "NarrativeDialogue/$second_encounter_buttercup_to_bubbles_4")
		.Add(DialogueSpeaker.Bubbles, "NarrativeDialogue/$second_encounter_buttercup_to_bubbles_5")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_buttercup_to_bubbles_6")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_buttercup_to_bubbles_7")
		.AddAsCurrentGirl("NarrativeDialogue/$second_encounter_buttercup_to_bubbles_8");

		return dg;
	}

	/// <summary>
	/// Does the dialog with Blisstina when she's encountered first time
	/// </summary>
	/// <param name="_onComplete">On complete.</param>
	public static void DoDialogWithBliss(AudioClip _startVO, Action _onComplete)
	{
		// Bliss is met without consulting the unlock count or the tables, so this chain can play
		// regardless of how many girls are unlocked.
		DialogueBuilder dg = new DialogueBuilder();
		dg.AddAsCurrentGirl("NarrativeDialogue/$dialogue_with_bliss_1")
		.Add(DialogueSpeaker.Bliss, "NarrativeDialogue/$dialogue_with_bliss_2")
		.Add(DialogueSpeaker.Bliss, "NarrativeDialogue/$dialogue_with_bliss_3")
		.Add(DialogueSpeaker.Bliss, "NarrativeDialogue/$dialogue_with_bliss_4")
		.Add(DialogueSpeaker.Bliss, "NarrativeDialogue/$dialogue_with_bliss_5")
		.Add(DialogueSpeaker.Bliss, "NarrativeDialogue/$dialogue_with_bliss_6")
		.Add(DialogueSpeaker.Bliss, "NarrativeDialogue/$dialogue_with_bliss_7")
		.AddAsCurrentGirl("NarrativeDialogue/$dialogue_with_bliss_8")
		.OnComplete(_onComplete)
		.SetDelay(1);
		// Assigned after the fluent chain because dialogueStartVO is a field, not a chain method;
		// it only needs to be set before Go.
		dg.dialogueStartVO = _startVO;
		dg.Go();
	}
}

/*
 * Keeps a chance and a phrase list for each commented action. When an action is reported through
 * RegisterAction, it rolls that chance and, only if TextManager's queue is empty, shows one random
 * phrase. Start sets the instance and fills the table, so reports made before Start or while the
 * component is disabled are dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CommentaryManager : MonoBehaviour
{
    public static CommentaryManager Instance = null;

    Dictionary<CommentedAction, ChancePhrase> oneLiners;

	void Start ()
	{
        Instance = this;
        oneLiners = new Dictionary<CommentedAction, ChancePhrase>();

		AddPhrases( CommentedAction.headshot, 0.1f, "CommentaryManager.01.HEAD_SHOT__BOOM__MIND_BLOWN__HEADS".ListT().ToArray() );
	}

    public void AddPhrases( CommentedAction action, float chance, string[] phrases )
    {
        // A repeated action keeps its first entry, and the new one is only logged.
        if ( !oneLiners.ContainsKey( action ) )
        {
            oneLiners.Add( action, new ChancePhrase( chance, phrases ) );

        }
        else
        {
            Debug.Log( "adding same key for Commented Actions" );
        }
    }

    public static void RegisterAction( CommentedAction action )
    {
        if ( Instance == null || !Instance.enabled )
        {
            return;
        }

        Instance.DisplayTextForAction( action );
    }

    void DisplayTextForAction( CommentedAction action )
    {
        if ( !oneLiners.ContainsKey( action ) )
        {
            return;
        }

        ChancePhrase chancePhrase = oneLiners[action];

        // Random.value is in [0,1], so this returns unless the roll is at least 1 - chance; with a
        // chance of 0.1, about one call in ten gets past it.
        if ( UnityEngine.Random.value < 1 - chancePhrase.chance )
            return;

        if ( TextManager.THIS.IsQueueEmpty() && chancePhrase.phrases.Length > 0 )
        {
            TextManager.DisplayQuick( chancePhrase.phrases[UnityEngine.Random.Range(0, chancePhrase.phrases.Length)], 0.2f );
        }
    }
}

class ChancePhrase
{
    public string[] phrases;
    public float chance;

    public ChancePhrase( float chance, string[] phrases )
    {
        this.phrases = phrases;
        this.chance = chance;
    }
}

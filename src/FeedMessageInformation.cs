/*
 * Keeps a fixed table of feed messages, each with text, a FeedHandler.FeedType and an int ID, plus
 * a list of user handles, and answers lookups over them. GenericMessageGenerator filters the table
 * by type, picks one entry at random and returns a new message whose text is prefixed with a
 * random handle, keeping the entry's type and ID. GetTootType and GetToot scan the table for an ID
 * and fall back to Unknown or null. DetermineTweetOwnership instead searches the celebrity
 * requirements in CelebrityStandin for that ID. In the table the thousands digit follows the type
 * (1 Positive, 2 Neutral, 3 Upgraded, 4 Away, 5 Hint, 6 post-visit, 7 Tutorial), but no lookup
 * relies on this.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Both lists are public, static and mutable, and every method scans them in their current order.
/// No ID repeats in the initial table, so the first match for an ID is its only match there.
/// </summary>
public static class FeedMessageInformation
{
    //LIST OF DIFFERENT MESSAGES
    //Positive Feedback
    public static List<FeedMessage> messages = new List<FeedMessage>()
	{
		//Positive Feedback
		new FeedMessage("Yet another excellent meal, well done!", FeedHandler.FeedType.Positive, 1001),
		new FeedMessage("Hands down my favourite restaurant!", FeedHandler.FeedType.Positive, 1002),
		new FeedMessage("Dat sauce tho", FeedHandler.FeedType.Positive, 1003),
		new FeedMessage("Thanks for ruining my diet #noregrets", FeedHandler.FeedType.Positive, 1004),
		new FeedMessage("The food here just keeps getting better!", FeedHandler.FeedType.Positive, 1005),
		new FeedMessage("Superb meal, my compliments to the chef", FeedHandler.FeedType.Positive, 1006),
		new FeedMessage("My god… it’s full of Michelin stars…", FeedHandler.FeedType.Positive, 1007),
		new FeedMessage("La nourriture était bonne! Je ne parle pas français!", FeedHandler.FeedType.Positive, 1008),
		new FeedMessage("The perfect meal!", FeedHandler.FeedType.Positive, 1009),
		new FeedMessage("#nomnomnom", FeedHandler.FeedType.Positive, 1010),
		new FeedMessage("Outstanding cuisine!", FeedHandler.FeedType.Positive, 1011),
		new FeedMessage("It’s like there’s a party in my mouth, and everyone there is also having a party in their mouths. Mouth parties all the way down!", FeedHandler.FeedType.Positive, 1012),
		new FeedMessage("The food was indescribable. DO NOT MAKE ME TRY TO DESCRIBE IT!", FeedHandler.FeedType.Positive, 1013),
		new FeedMessage("Deliciousness personified", FeedHandler.FeedType.Positive, 1014),
		new FeedMessage("The food here is to die for", FeedHandler.FeedType.Positive, 1015),
		new FeedMessage("Is it too soon to book a table for Valentines?", FeedHandler.FeedType.Positive, 1016),
		new FeedMessage("I could eat here every night for the rest of my life", FeedHandler.FeedType.Positive, 1017),
		new FeedMessage("I see now why this place has such glowing reviews!", FeedHandler.FeedType.Positive, 1018),
		//Neutral Feedback
		new FeedMessage("Not bad, not bad", FeedHandler.FeedType.Neutral, 2001),
		new FeedMessage("Nice little restaurant, I’d consider coming back", FeedHandler.FeedType.Neutral, 2002),
		new FeedMessage("With a little work this could be a world class eatery", FeedHandler.FeedType.Neutral, 2003),
		new FeedMessage("Love the food, but the decor needs a little TLC", FeedHandler.FeedType.Neutral, 2004),
		new FeedMessage("Nice up and comer, I’ll be keeping my eye on it", FeedHandler.FeedType.Neutral, 2005),

		//Upgrade Feedback
		new FeedMessage("Just checked out the new furnishings, the place looks great!", FeedHandler.FeedType.Upgraded, 3001),
		new FeedMessage("Love what you’ve done with the place", FeedHandler.FeedType.Upgraded, 3002),
		new FeedMessage("Wow, it looks like a whole new restaurant!", FeedHandler.FeedType.Upgraded, 3003),
		new FeedMessage("The new atmosphere is impeccable", FeedHandler.FeedType.Upgraded, 3004),
		new FeedMessage("Is this even the same restaurant? Wow!", FeedHandler.FeedType.Upgraded, 3005),
		new FeedMessage("Restaurant looks amazing!", FeedHandler.FeedType.Upgraded, 3006),
		new FeedMessage("Great food, Great service, Great atmosphere! #perfection", FeedHandler.FeedType.Upgraded, 3007),
		new FeedMessage("This place is going to the #1 spot in no time!", FeedHandler.FeedType.Upgraded, 3008),
		new FeedMessage("My wife wants the name of your designer!", FeedHandler.FeedType.Upgraded, 3009),
		new FeedMessage("Nice new look! #tasteful", FeedHandler.FeedType.Upgraded, 3010),
		new FeedMessage("This place just keeps getting better and better!", FeedHandler.FeedType.Upgraded, 3011),

		//Away Messages
		new FeedMessage("Tasty meals but could use a facelift", FeedHandler.FeedType.Away, 4001),
		new FeedMessage("Jazz up the decor a little and this place will be great", FeedHandler.FeedType.Away, 4002),
		new FeedMessage("Love the food, just wish the place looked a little nicer", FeedHandler.FeedType.Away, 4003),
		new FeedMessage("Good food, excited to see how this place grows", FeedHandler.FeedType.Away, 4004),
		new FeedMessage("Variety is the spice of life, time to mix the decor up a little", FeedHandler.FeedType.Away, 4005),
		new FeedMessage("Great menu, but how about some new decor options?", FeedHandler.FeedType.Away, 4006),
		new FeedMessage("Food is fantastic but the decor could use some work!", FeedHandler.FeedType.Away, 4007),
		new FeedMessage("The ambience is outclassed by the food #renovation", FeedHandler.FeedType.Away, 4008),
		new FeedMessage("Delicious, but what’s with the decor?", FeedHandler.FeedType.Away, 4009),
		new FeedMessage("#renovation", FeedHandler.FeedType.Away, 4010),
		new FeedMessage("Great food, great service. Pitty about the decor.", FeedHandler.FeedType.Away, 4011),

		//Hints
		new FeedMessage("Love eating with some speakers in the background", FeedHandler.FeedType.Hint, 5001),
		new FeedMessage("Italian Chandaleers are so cute! Not the super fancy ones, though. #tryhard", FeedHandler.FeedType.Hint, 5002),
		new FeedMessage("There is something about female statues that speak to me. #ilovefemaleart", FeedHandler.FeedType.Hint, 5003),

		//Post Visit Feedback
		new FeedMessage("This place is so CUTE! I loved it, will defs come back!", FeedHandler.FeedType.PostVisitCeleb, 6001),
		new FeedMessage("@KimKardomom was actually so at home in this place, I feel like we belong!", FeedHandler.FeedType.PostVisitGuest, 6002),
		new FeedMessage("Can't believe I saw @KimKardomom! I knew she had good taste like me ;)", FeedHandler.FeedType.PostVisitGuest, 6003),

		//Kim
		new FeedMessage("Cello's really calm me down while I eat.", FeedHandler.FeedType.Hint, 5004),
		new FeedMessage("I miss the red carpet from my local Chinese place...it brings out my wrinkles.", FeedHandler.FeedType.Hint, 5005),

		//Jack
		new FeedMessage("Class act for a classy Jack. Thanks for the meal.", FeedHandler.FeedType.PostVisitCeleb, 6004),
		new FeedMessage("You have to be JOKING! @JackNicholsauce around for our meal.", FeedHandler.FeedType.PostVisitGuest, 6005),
		new FeedMessage("HERE'S @JackNicholsauce! Broke the door down on our new favourite place to eat!", FeedHandler.FeedType.PostVisitGuest, 6006),
		new FeedMessage("I miss riding my scooter around home. Don't see many around these parts!", FeedHandler.FeedType.Hint, 5006),
		new FeedMessage("IMO, Chinese Restaurants should all have wallpaper as blue as my eyes...", FeedHandler.FeedType.Hint, 5007),
		new FeedMessage("You know what I love? Birds! They remind me of my soaring career!", FeedHandler.FeedType.Hint, 5008),

		//Fryin
		new FeedMessage("Way to make a guy feel at home. Great food, great decor! #FryinApproved", FeedHandler.FeedType.PostVisitCeleb, 6007),
		new FeedMessage("@FryinGosling was just as dreamy in person. New favourite spot!", FeedHandler.FeedType.PostVisitGuest, 6008),
		new FeedMessage("Came to see @FryinGosling, left loving this restaurant. #newFaveSpot", FeedHandler.FeedType.PostVisitGuest, 6009),
		new FeedMessage("Can you imagine not being near a piano at all times? Me either...", FeedHandler.FeedType.Hint, 5009),
		new FeedMessage("I love cute little bars surrounded by bricks and industrial beams! #industriallookisin", FeedHandler.FeedType.Hint, 5010),
		new FeedMessage("How cute are little round chairs? They remind me of being a kid again.", FeedHandler.FeedType.Hint, 5011),
		new FeedMessage("Have you ever wrapped yourself up in a curtain from your fancy French Hotel Windows? I have.", FeedHandler.FeedType.Hint, 5012),
		//Lady gaga
		new FeedMessage("This place just stole my heart and inspired me. New song inbound. #Lovedit!", FeedHandler.FeedType.PostVisitCeleb, 6010),
		new FeedMessage("Umm OMG! I just saw @LadyTarTar IN THE FLESH at my favourite restaurant!", FeedHandler.FeedType.PostVisitGuest, 6011),
		new FeedMessage("Her outfits are always so on point and she even looked good eating #TarTarIsAStar", FeedHandler.FeedType.PostVisitGuest, 6012),
		new FeedMessage("Why don't more restaurants have an arcade? Nothing gets my appetite going like a few games of pacman! #wakkawakkawakka", FeedHandler.FeedType.Hint, 5013),
		new FeedMessage("I don't like guitars... I LOVE them! So sleek, so shiny, the perfect decoration!", FeedHandler.FeedType.Hint, 5014),
		new FeedMessage("Take me back to my tour of France. I will never forgot those elegant archways! #FrenchAchitecture", FeedHandler.FeedType.Hint, 5015),
		new FeedMessage("The Italian tiles in my home are so nice, I don't want to go anywhere without them again!", FeedHandler.FeedType.Hint, 5016),
		new FeedMessage("I love watching little fishies swim. It reminds me of how cute I looked as a mermaid", FeedHandler.FeedType.Hint, 5017),
		new FeedMessage("Have you seen those red French carpets? The expensive ones, with real gold thread? Très bien!", FeedHandler.FeedType.Hint, 5018),
		new FeedMessage("Last time I was in Mexico I saw the cutest lights. They looked just like fireworks!", FeedHandler.FeedType.Hint, 5019),
		new FeedMessage("I'm sick of boring brick walls. Show me colorful and modern! ", FeedHandler.FeedType.Hint, 5020),
		new FeedMessage("Nothing sets the mood like an elegant french chandelier.", FeedHandler.FeedType.Hint, 5021),
		new FeedMessage("I hate uncomfortable seats. Just give me a normal modern table - nothing too cheap, nothing too fancy.", FeedHandler.FeedType.Hint, 5022),
		new FeedMessage("I once ate a taverna in Italy that had the most charming brick archways. Bellissimo!", FeedHandler.FeedType.Hint, 5023),
		new FeedMessage("A fountain provides relaxing sound of the ocean. A big fountain is as relaxing as... 11 oceans.", FeedHandler.FeedType.Hint, 5024),
		new FeedMessage("My glutes are too maximus for normal seats. I need a bench to get comfy!", FeedHandler.FeedType.Hint, 5025),
		new FeedMessage("I saw a window in china town that looked like it had a gold medal in it. That window is a champion, just like me.", FeedHandler.FeedType.Hint, 5026),
		new FeedMessage("The gym where I began my training had simple, modern lights. It was good enough for me then, it's good enough now.", FeedHandler.FeedType.Hint, 5027),
		new FeedMessage("An open firepit is the best way to SMEEEEELL what the Rock Salt is cooking!", FeedHandler.FeedType.Hint, 5028),
		new FeedMessage("Just checked out the new furnishings, the place looks great!", FeedHandler.FeedType.Tutorial, 7001),
		new FeedMessage("Superb meal, my compliments to the chef!", FeedHandler.FeedType.Tutorial, 7002),
		new FeedMessage("Tasty meals but could use a facelift.", FeedHandler.FeedType.Tutorial, 7003)
	};

    //LIST OF POSSIBLE HANDLES
    public static List<string> handles = new List<string>()
	{
		"Da_Muffin_Man",
		"ChewyCheeks",
		"ArmadilloCowboy",
		"BrockChoy",
		"TasteeCakes",
		"Phoodie_Phil",
		"MeatnGreet",
		"SimpleSimon",
		"Prof_Eggman",
		"Sue_Fley",
		"JimmyChanga",
		"TheHungerGrahams",
		"McAroon",
		"Moms_Spaghetti",
		"GiveQuicheAChance",
		"Egg_Lyfe",
		"HangryHank",
		"EatYaGreens",
		"Fryin_Ryan",
		"SpiceWeasel"
	};

    /// <summary>
    /// The filtering is redone on every call with a full scan of messages. The chosen type must
    /// have at least one entry. For Tutorial the candidates are 7001 to 7003, and Random.Range(0,
    /// 3) picks index 0, 1 or 2, because its int upper bound is exclusive.
    /// </summary>
    public static FeedMessage GenericMessageGenerator(FeedHandler.FeedType type)
    {
        //Create a temporary list of FeedMessages
        List<FeedMessage> potentialMessages = new List<FeedMessage>();

        //Loop through the entire list to find any of the correct type
        for (int i = 0; i < messages.Count; i++)
        {
            // Matches on type alone, and candidates keep table order, so every matching entry is
            // equally likely to be picked.
            if (messages[i].type == type)
            {
                potentialMessages.Add(messages[i]);
            }
        }

        //Randomly select a message
        FeedMessage selectedMessage = potentialMessages[Random.Range(0, potentialMessages.Count)];

        //Attach a handle to the message
        string tempMessage = selectedMessage.Message;
        // A new message is built so the shared entry in the static list keeps its original text.
        FeedMessage handledMessage = new FeedMessage(ReturnHandle() + " : " + tempMessage, selectedMessage.type, selectedMessage.id);

        // The text reads as the handle, a space, a colon, a space, then the message. Because it
        // carries the source ID, it can still be resolved by GetTootType, GetToot and
        // DetermineTweetOwnership.
        return handledMessage;
    }

    //A function that returns a random handle, callable anywhere.
    public static string ReturnHandle()
    {
        // Any of the 20 handles can be returned with equal chance, and the handles list must not
        // be empty.
        return handles[Random.Range(0, handles.Count)];
    }

    //Tweet Type Determiner
    public static FeedHandler.FeedType GetTootType(int tootId)
    {
        // Linear search by ID. An ID missing from the table, such as 1019, gives
        // FeedHandler.FeedType.Unknown rather than an error.
        for (int i = 0; i < messages.Count; i++)
        {
            if (messages[i].id == tootId)
            {
                return messages[i].type;
            }
        }

        return FeedHandler.FeedType.Unknown;
    }

    //Toot Getter
    public static FeedMessage GetToot(int tootId)
    {
        // Returns the table's own entry, with no handle prefix, or null for an unknown ID. Unlike
        // GenericMessageGenerator, it builds no new message.
        for (int i = 0; i < messages.Count; i++)
        {
            if (messages[i].id == tootId)
            {
                return messages[i];
            }
        }

        return null;
    }

    //Feedback Checking
    public static Celebrity DetermineTweetOwnership(int id)
    {
        //Checks the ID against the CelebrityStandin and returns it's result.
        for (int x = 0; x < CelebrityStandin.celebrities.Count; x++)
        {
            // Celebrities are checked in list order, and each one's requirements in order. The
            // first whose tootId equals the ID is returned, and an ID that no requirement lists
            // yields null.
            for (int tweetRequirement = 0; tweetRequirement < CelebrityStandin.celebrities[x].requirements.Count; tweetRequirement++)
            {
                if (id == CelebrityStandin.celebrities[x].requirements[tweetRequirement].tootId)
                {
                    return CelebrityStandin.celebrities[x];
                }
            }
        }

        return null;
    }
}

/*
 * Registers the everyday console commands and their short aliases with the parser: closing, help,
 * page turning, a book override, and adding, removing or clearing inventory items. Each command
 * checks its word count and prints usage to stdout on a mismatch. The inventory commands refresh
 * character stats and call rollDidComplete on the master layout afterward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class StandardCommands : ConsoleCommands {
	
	public override void registerCommands() {
		
		Action<List<string>> closeCommand = (List<string> args) => {
			// Closing is only requested through a notification; this action does not destroy the
			// console itself.
			BBNotificationServer.instance.postNotification("BBSlideOutConsole");
		};
		
		// Every alias shares the same action, and the names are lowercase so they match after the
		// parser lowercases the first word.
		commandParser.registerCommand("close", closeCommand);
		commandParser.registerCommand("exit", closeCommand);
		commandParser.registerCommand("quit", closeCommand);
		commandParser.registerCommand("q", closeCommand);
		
		Action<List<string>> helpCommand = (List<string> args) => {
			commandParser.stdout.pushLine("exit: this will close the console");
			commandParser.stdout.pushLine("turnto <x>: turnto page");
			commandParser.stdout.pushLine("pickup <gameID> [<quantity>]: pickup the item quantity = 1 if left off");
		};
		
		commandParser.registerCommand("help", helpCommand);
		commandParser.registerCommand("h", helpCommand);
		
		Action<List<string>> turnToCommand = (List<string> args) => {
			turnto(args);
		};
		
		commandParser.registerCommand("turnto", turnToCommand);
		commandParser.registerCommand("tt", turnToCommand);
		
		Action<List<string>> setBookCommand = (List<string> args) => {
			setBook(args);
		};
		
		commandParser.registerCommand("setbook", setBookCommand);
		
		Action<List<string>> pickupCommand = (List<string> args) => {
			pickup(args);
		};
		
		commandParser.registerCommand("pickup", pickupCommand);
		commandParser.registerCommand("pu", pickupCommand);
		
		Action<List<string>> dropCommand = (List<string> args) => {
			drop(args);
		};
		
		commandParser.registerCommand("drop", dropCommand);
		commandParser.registerCommand("dr", dropCommand);
		
		Action<List<string>> dropAllCommand = (List<string> args) => {
			dropAll(args);
		};
		
		commandParser.registerCommand("dropall", dropAllCommand);
	}
	
	private void turnto(List<string> args) {
		
		int section = 0;
		
		// Exactly one argument is required. For example, turnto 12 passes section 12 to the master
		// layout's linkActionTo.
		if (args.Count != 2)
        {
            commandParser.stdout.pushLine("usage: turnto <sectionNumber>");
            return;
        }
		
		if (args.Count > 1 && !Int32.TryParse(args[1], out section))
        {
            commandParser.stdout.pushLine("usage: turnto <sectionNumber>");
            return;
        }
		
		GameObject mlObject = GameObject.FindGameObjectWithTag("masterLayout");
		// Either the tagged object or its BBMasterLayout may be absent, and both cases print a
		// message instead of throwing.
		BBMasterLayout ml = mlObject == null ? null : mlObject.GetComponent<BBMasterLayout>();
		
		if(ml == null) {
			commandParser.stdout.pushLine("Cannot find the master layout object");
		} else {
			ml.linkActionTo(section);
		}
		
		
		// Closing runs as a parsed command, so the console is dismissed even when the layout was
		// not found.
		commandParser.parseCommand("close");
	}
	
	private void setBook(List<string> args) {
		
		if(args.Count != 2) {
			commandParser.stdout.pushLine("usage: setBook <bookID>");
			commandParser.stdout.pushLine("  example: setBook ga.templeofthespidergod");
			return;
		}
		
		// Arguments arrive uppercased from the input buffer, so the book ID is lowercased before
		// it is stored in PlayerPrefs.
		PlayerPrefs.SetString("mainbookOverrideBookID", args[1].ToLower());
	}
	
	
	private void pickup(List<string> args) {
		
		if(args.Count < 2 || args.Count > 3) {
			commandParser.stdout.pushLine("usage: pickup <gameID> [quantity]");
			commandParser.stdout.pushLine("  example: pickup pestado 50");
			commandParser.stdout.pushLine("  example: pickup healingPotion");
			return;
		}
		
		int quantity = 1;
		// The quantity defaults to 1. Typing pickup POTION 5 adds five of potion, while a
		// non-numeric third word prints usage and adds nothing.
		if (args.Count > 2 && !Int32.TryParse(args[2], out quantity))
        {
            commandParser.stdout.pushLine("usage: pickup <gameID> [quantity]");
			commandParser.stdout.pushLine("  example: pickup pestado 50");
			commandParser.stdout.pushLine("  example: pickup healingPotion");
            return;
        }
		
		Debug.Log("pickup " + args[1]);
		
		// The item ID is lowercased for the same reason, and stats are refreshed before the
		// layout's rollDidComplete is called.
		BBGameController.instance.character.pickupItemWithID(args[1].ToLower(), quantity);
		
		BBGameController.instance.character.refreshStats();
		
		// do we redraw
		//show the items!!!
		GameObject mlObject = GameObject.FindGameObjectWithTag("masterLayout");
		BBMasterLayout ml = mlObject == null ? null : mlObject.GetComponent<BBMasterLayout>();
		
		if(ml == null) {
			commandParser.stdout.pushLine("Cannot find the master layout object");
		} else {
			ml.rollDidComplete();
		}
	}
	
	private void drop(List<string> args) {
		
		if(args.Count < 2 || args.Count > 3) {
			commandParser.stdout.pushLine("usage: drop <gameID> [quantity]");
			commandParser.stdout.pushLine("  example: drop pestado 50");
			commandParser.stdout.pushLine("  example: drop healingPotion");
			return;
		}
		
		int quantity = 1;
		if (args.Count > 2 && !Int32.TryParse(args[2], out quantity))
        {
            commandParser.stdout.pushLine("usage: drop <gameID> [quantity]");
			commandParser.stdout.pushLine("  example: drop pestado 50");
			commandParser.stdout.pushLine("  example: drop healingPotion");
            return;
        }
		
		Debug.Log("pickup " + args[1]);
		
		// Works like pickup: the lowercased ID and the quantity go to dropItemWithID, and then
		// stats and the layout are refreshed.
		BBGameController.instance.character.dropItemWithID(args[1].ToLower(), quantity);
		
		BBGameController.instance.character.refreshStats();
		
		// do we redraw
		//show the items!!!
		GameObject mlObject = GameObject.FindGameObjectWithTag("masterLayout");
		BBMasterLayout ml = mlObject == null ? null : mlObject.GetComponent<BBMasterLayout>();
		
		if(ml == null) {
			commandParser.stdout.pushLine("Cannot find the master layout object");
		} else {
			ml.rollDidComplete();
		}
	}
	
	private void dropAll(List<string> args) {
		
		// dropall takes no arguments, and any extra word prints usage and leaves the inventory
		// untouched.
		if(args.Count > 1) {
			commandParser.stdout.pushLine("usage: dropall");
			return;
		}
		
		// The whole inventory collection is cleared directly instead of dropping items one at a
		// time.
		BBGameController.instance.character.inventory.Clear();
		
		BBGameController.instance.character.refreshStats();
		
		GameObject mlObject = GameObject.FindGameObjectWithTag("masterLayout");
		BBMasterLayout ml = mlObject == null ? null : mlObject.GetComponent<BBMasterLayout>();
		
		if(ml == null) {
			commandParser.stdout.pushLine("Cannot find the master layout object");
		} else {
			ml.rollDidComplete();
		}
	}
	
}

/*
 * Offers a full reset from a button click or from the console commands factoryreset, reset and fr,
 * which all lead to the same confirmation popup. Confirming clears every PlayerPrefs key, deletes
 * the files directly inside the documents directory and loads scene index 0. Declining does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BBFactoryResetAction : ConsoleCommands 
{
	
	public void OnClick()
	{
		showWarning();
	}

	public override void registerCommands()
	{
		Action<List<string>> fr = (List<string> args) =>
		{
			// The console path waits 0.25 seconds before showing the popup.
			Invoke("showWarning", 0.25f);
		};

		commandParser.registerCommand("factoryreset", fr);
		commandParser.registerCommand("reset", fr);
		commandParser.registerCommand("fr", fr);
	}

	void showWarning()
	{
		print("show warning");

		if(commandParser != null)
		{
			commandParser.parseCommand("close");
		}

		BBUIPopupPanel.sharedPopupPanel.setPopupContents("This will sandblast your install, removing all settings and save files. As close to deleting and reinstalling as you can get.\nIt will also close the app, you will have to relaunch it.");
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		
		Action yesAction = () =>
		{
			PlayerPrefs.DeleteAll();
			string documentsPath = BBSystemHelper.documentsDirectory();
			// Directory.GetFiles without a search option lists only top-level files, so
			// subdirectories and their contents remain.
			string[] savedFiles = Directory.GetFiles(documentsPath);
			foreach(string savedFile in savedFiles)
			{
				File.Delete(savedFile);
			}
			Application.LoadLevel(0);
		};

		Action noAction = () =>
		{

		};
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, "Lets do this");
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, yesAction);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, "Um. no.");
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, noAction);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
}

/*
 * Registers developer console commands. echo prints its arguments back, spin rotates the console
 * display over time, and snowcrash enables CubeSpinner and moves the main camera, restoring both
 * after a delay. The animations run through BBAnimationHelper with this component as the host.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TestCommands : ConsoleCommands {
	
	public override void registerCommands() {
		commandParser.registerCommand("echo", (List<string> args) => { echo(args); } );
        commandParser.registerCommand("spin", (List<string> args) => { spin(args); } );
		commandParser.registerCommand("snowcrash", (List<string> args) => { testmode(args); } );
	}
	
	
	private void echo(List<string> args)
    {
        string outStr = string.Empty;

        // The words from index 1 on are joined, each followed by a space, and quoting survives
        // only as grouping. For example, echo "a  b" c prints A  B C.
        for (int i = 1; i < args.Count; i++)
        {
            outStr = outStr + args[i] + " ";
        }

        commandParser.stdout.pushLine(outStr);
    }
	
	private void testmode(List<string> args) {
		
		int testTime = 20;
		
		if (args.Count > 3)
        {
            commandParser.stdout.pushLine("usage: snowcrash <seconds> <speed>");
            return;
        }
		
		// A missing or non-numeric seconds value leaves the 20-second default.
		if (args.Count > 1 && !Int32.TryParse(args[1], out testTime))
        {
            testTime = 20;
        }
		
		Vector3 startRot = commandParser.stdout.gameObject.transform.localEulerAngles;
		Vector3 camStartPos = Camera.main.transform.localPosition;
		
		CubeSpinner spin = commandParser.stdout.GetComponent<CubeSpinner>();
		spin.enabled = true;
		
		
		BBAnimationHelper.lerpMe(this, 2, (float lerpValue) => {
			// The camera eases toward z = -8.5 over 2 seconds, no matter how long the test runs.
			Camera.main.transform.localPosition = Vector3.Lerp(camStartPos, new Vector3(0f, 0f, -8.5f), lerpValue);
		});
		
		// After testTime seconds the spinner stops, the rotation and camera position return to
		// their start values, and the console lines are cleared.
		BBAnimationHelper.playAfterDelay(this, testTime, () => {
			spin.enabled = false;
			commandParser.stdout.gameObject.transform.localEulerAngles = startRot;
			
			Camera.main.transform.localPosition = camStartPos;
			
			commandParser.stdout.clearLines();
		});
		
		
	}
	
	private void spin(List<string> args) {
		
		int duration = 20;
		int speed = 15;
		
		if (args.Count > 3)
        {
            commandParser.stdout.pushLine("usage: spin <seconds> <speed>");
            return;
        }
		
		if (args.Count > 1 && !Int32.TryParse(args[1], out duration))
        {
            duration = 20;
        }
		
		if (args.Count > 2 && !Int32.TryParse(args[2], out speed))
        {
            speed = 20;
        }
		
		Vector3 startRot = commandParser.stdout.gameObject.transform.localEulerAngles;
		// Each Euler axis turns by speed times duration degrees, so the defaults of 15 and 20 give
		// 300 degrees per axis over 20 seconds. The completion callback snaps the rotation back to
		// the start.
		Vector3 endRot = startRot + Vector3.one * speed * duration;
		
		BBAnimationHelper.lerpMe(this, duration, (float lerpValue) => {
			commandParser.stdout.gameObject.transform.localEulerAngles = Vector3.Lerp(startRot, endRot, lerpValue);
		}, () => {
			commandParser.stdout.gameObject.transform.localEulerAngles = startRot;
		});
	}
}

/*
 * Feeds standard input lines to the host until Exit quits or input ends.
 */
using System;
using UnityEngine;

Host.Start();
string line;
while (!Application.quit && (line = Console.ReadLine()) != null) Host.Command(line);

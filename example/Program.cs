/*
 * Reads command lines from standard input and hands each to one Host, stopping when input ends or
 * a script asks the application to quit.
 */
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var host = new Host();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                host.Execute(line);
            }
            if (Engine.QuitRequested)
            {
                Console.WriteLine("Application quit.");
            }
        }
    }
}

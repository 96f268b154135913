/*
 * Stores English and Polish UI texts in two dictionaries keyed by the same names, with English
 * selected by default. Switch chooses which dictionary is current.
 */
using System.Collections.Generic;

public static class Strings
{
	static Dictionary<string, string> en = new Dictionary<string, string>();
	static Dictionary<string, string> pl = new Dictionary<string, string>();
	static Dictionary<string, string> current = en;

	static Strings()
	{
		en.Add("QuitMessage", "Do you really want to quit?");
		pl.Add("QuitMessage", "Czy naprawdę chcesz opuścić grę?");

		en.Add("MissingCoinsMessage", "You are missing {0} coins to unlock the next levels");
		pl.Add("MissingCoinsMessage", "Musisz zebrać {0} monet by odblokować następne plansze.");

		en.Add("Tutorial", "Tutorial");
		pl.Add("Tutorial", "Samouczek");

		en.Add("HurryUp", "HURRY UP!");
		pl.Add("HurryUp", "POŚPIESZ SIĘ!");

		en.Add("TimesUp", "TIME'S UP!");
		pl.Add("TimesUp", "KONIEC CZASU");

		en.Add("Moves", "Moves");
		pl.Add("Moves", "Ruchy");

		en.Add("Coins", "Coins");
		pl.Add("Coins", "Monety");

	}

	public static void Switch(string language)
	{
		// Only "polish", "pl" and "pl-PL" select Polish, matched case-sensitively; every other
		// value, including null, falls back to English.
		if (language == "polish" || language == "pl" || language == "pl-PL")
		{
			current = pl;
		}
		else
		{
			current = en;
		}
	}
}

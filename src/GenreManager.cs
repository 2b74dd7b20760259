/*
 * Maps exact, case-sensitive genre strings to MusicGenre. "R&B" maps to RnB, and any unlisted
 * string, including a different casing such as "pop", gives Unknown.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenreManager : MonoBehaviour
{
	public enum MusicGenre
	{
		/// <summary>
		/// Unknown is the first member, so default(MusicGenre) is Unknown.
		/// </summary>
		Unknown,
		Pop,
		Rock,
		Hiphop,
		Gospel,
		Trance,
		Techno,
		Electronica,
		Country,
		Folk,
		AC,
		RnB
	}


	private static Dictionary<string, int> co;

	public static MusicGenre StringToGenreParser (string genreString)
	{
		switch(genreString)
		{
		case "Pop":
			return MusicGenre.Pop;
		case "Rock":
			return MusicGenre.Rock;
		case "Hiphop":
			return MusicGenre.Hiphop;
		case "Gospel":
			return MusicGenre.Gospel;
		case "Trance":
			return MusicGenre.Trance;
		case "Techno":
			return MusicGenre.Techno;
		case "Electronica":
			return MusicGenre.Electronica;
		case "Country":
			return MusicGenre.Country;
		case "Folk":
			return MusicGenre.Folk;
		case "AC":
			return MusicGenre.AC;
		case "R&B":
			return MusicGenre.RnB;
		default:
			return MusicGenre.Unknown;
		}
	}
}

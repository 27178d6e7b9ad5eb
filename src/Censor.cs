using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Masks unwanted words in a username, one * a letter and whatever their case. Masked text holds
/// no unwanted word, so running it again every frame leaves it as it is.
/// </summary>
public class Censor : MonoBehaviour {

    [SerializeField] private string[] unwantedWords = {
        "fuck", "shit", "bitch", "cunt", "pussy", "bastard", "whore", "slut", "asshole", "wanker", "twat"
    };

    public string CensorText(string text) {

        foreach (string word in unwantedWords) {
            text = Regex.Replace(text, Regex.Escape(word), match => new string('*', match.Length), RegexOptions.IgnoreCase);
        }
        return text;
    }
}

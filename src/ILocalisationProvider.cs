/*
 * The lookup surface for localised text: strings, descriptions, metadata and nodes addressed by
 * path, plus the language and the warning and doubled-text switches.
 */
using DeepThought;

/// <summary>
/// Text lookups by path in the current language.
/// </summary>
public interface ILocalisationProvider
{
    string Language { get; set; }
    bool UseDoubleText { get; set; }
    bool UseWarnings { get; set; }
    LocalisationNode GetNode(string path);
    string GetString(string path);
    string GetStringOrEmpty(string path);
    string GetStringOrEmpty(string path, string languageCode);
    string GetStringDescription(string path);
    Neuron GetMetadata(string path, string data);
    string GetFullStringPath(string path);
}

/*
 * A neuron that answers text lookups. A path and a language code combine into "path/code" inside
 * the localisation tree. Missing or doubled results are returned through one scratch child, so its
 * text is replaced by the next lookup. GetNode makes unparented nodes that share this node's
 * settings neurons, so a language written through one is read by all. The font set, though, is
 * refreshed per node.
 */
using System;
using UnityEngine;

using DeepThought;

using GlobalDefines.Loading;
using System.Text;

/// <summary>
/// A neuron with helper functions for extracting pieces of text
/// </summary>
public class LocalisationNode : Neuron, ILocalisationProvider
{
    protected Neuron _currentLanguage;
    protected Neuron _useWarnings;
    protected Neuron _useDoubleText;
    /// <summary>
    /// Scratch child reused for every result that is not a direct tree node. Callers must copy its
    /// text before the next lookup.
    /// </summary>
    protected Neuron _temporaryResult;
    protected Neuron _localisation;
    protected Neuron _fontsets;
    protected string _currentFontSet;

    public LocalisationNode(Neuron parent, CreationParameters parameters)
        : base(parent, parameters)
    {
        // Created once per node and parented to it.
        _temporaryResult = Extensions.CreateNode("__temp", "node", this, string.Empty);
    }

    /// <summary>
    /// Takes the settings neurons by reference, then derives the font set from the current
    /// language.
    /// </summary>
    public void InitialiseNode(Neuron currentLanguage_, Neuron useWarnings_, Neuron useDoubleText_, Neuron localisation_, Neuron fontsets_)
    {
        _currentLanguage = currentLanguage_;
        _useWarnings = useWarnings_;
        _useDoubleText = useDoubleText_;
        _localisation = localisation_;
        _fontsets = fontsets_;
        RefreshFontSet();
    }

    public string CurrentFontSet
    {
        get { return _currentFontSet; }
        set { _currentFontSet = value; }
    }

    #region ILocalisationProvider implementation

    /// <summary>
    /// Setting the language writes into the shared language neuron. It then recomputes only this
    /// node's font set.
    /// </summary>
    public string Language
    {
        get
        {
            return _currentLanguage.Text;
        }
        set
        {
            _currentLanguage.Text = value;

            // Set current fontset based on language code
            RefreshFontSet();

            Debug.Log("Set language to: " + Language);
            Debug.Log("Set font-set to: " + _currentFontSet);
        }
    }

    /// <summary>
    /// Uses the first font set that lists the language among its values, in order, and "default" if
    /// none does. For example, a set "cjk" with values "ja" and "zh" gives "cjk" for "zh". A null
    /// value ends the scan of that set.
    /// </summary>
    void RefreshFontSet()
    {
        _currentFontSet = "default";
        foreach (Neuron fontSet in _fontsets)
        {
            int i = 0;
            Value entry = fontSet.tryGetValue(i);
            while (entry != null)
            {
                string entryText = entry.getText();
                if (entryText == Language)
                {
                    _currentFontSet = fontSet.getName();
                    return;
                }

                i++;
                entry = fontSet.tryGetValue(i);
            }
        }
    }

    public bool UseDoubleText
    {
        get
        {
            return _useDoubleText.Boolean;
        }
        set
        {
            _useDoubleText.Boolean = value;
        }
    }

    public bool UseWarnings 
    { 
        get
        { 
            return _useWarnings.Boolean;
        }
        set
        {
            _useWarnings.Boolean = value;
        }
    }

    /// <summary>
    /// Returns null when no data is loaded or the path is missing. Otherwise it returns a new node
    /// rooted at that subtree.
    /// </summary>
    public LocalisationNode GetNode(string path)
    {
        if(_localisation == null)
        {
            Debug.LogWarning("This localisation node has no localisation data");
            return null;
        }


        var n =  _localisation.tryGetNeuron(path);
        if(n == null)
        {
            Debug.LogWarning("Could not find localisation path '" + path + "' relative to " + _localisation.getPath());
            return null;
        }

        LocalisationNode node = Extensions.CreateNode(
            n.getName(),
            "LocalisationNode",
            null,
            string.Empty)
            as LocalisationNode;
        node.InitialiseNode(_currentLanguage, _useWarnings, _useDoubleText, n, _fontsets);
        return node;
    }

    /// <summary>
    /// With warnings on, a missing entry returns "[path/code]", for example "[menu/play/en]". With
    /// warnings off, the text is set to null.
    /// </summary>
    public string GetString(string path)
    {
        return GetStringSubNode(path, UseWarnings, UseDoubleText, Language).Text;
    }

    /// <summary>
    /// Never uses the bracketed warning text, whatever UseWarnings holds.
    /// </summary>
    public string GetStringOrEmpty(string path)
    {
        return GetStringSubNode(path, false, UseDoubleText, Language).Text;
    }

    public string GetStringOrEmpty(string path, string languageCode)
    {
        return GetStringSubNode(path, false, UseDoubleText, languageCode).Text;
    }

    /// <summary>
    /// Looks up the "description" child without warnings or doubling.
    /// </summary>
    public string GetStringDescription(string path)
    {
        return GetStringSubNode(path, false, false, "description").Text;
    }

    public Neuron GetMetadata(string path, string data)
    {
        var n = GetStringSubNode(path, false, false, data);

        // The scratch node is returned only when the lookup missed, since doubling is off here.
        if (n == _temporaryResult)
        {
            return null;
        }
        else
        {
            return n;
        }
    }

    public string GetFullStringPath(string path)
    {
        return GetSubNodePath(path, Language);
    }

    #endregion

    string GetSubNodePath(string path, string subNode)
    {
        return string.Format("{0}/{1}", path, subNode);
    }

    /// <summary>
    /// Has three outcomes: a missing entry sets the scratch text to the warning or null; doubling
    /// copies the entry's text, doubled, into the scratch node; otherwise the tree node itself is
    /// returned. For example, path "menu/play" with code "en" looks up "menu/play/en".
    /// </summary>
    Neuron GetStringSubNode(string path, bool useWarnings_, bool useDoubleText_, string subNode)
    {
        string p = GetSubNodePath(path, subNode);
        var n = _localisation == null ? null : _localisation.tryGetNeuron(p);

        if (n == null)
        {
            if (useWarnings_)
            {
                _temporaryResult.Text = string.Format("[{0}]", p);
            }
            else
            {
                _temporaryResult.Text = null;
            }
        }
        else if (useDoubleText_)
        {
            _temporaryResult.Text = DoubleUp(n.Text);
        }
        else
        {
            return n;
        }
        return _temporaryResult;
    }

    /// <summary>
    /// Repeats each character, so "ab" becomes "aabb". The builder starts with room for twice the
    /// length.
    /// </summary>
    string DoubleUp(string s)
    {
        StringBuilder sb = new StringBuilder(s.Length * 2);
        foreach(var c in s)
        {
            sb.AppendFormat("{0}{1}", c, c);
        }
        return sb.ToString();
    }
}

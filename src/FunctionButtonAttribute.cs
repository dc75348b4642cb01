using UnityEngine;

/// <summary>
/// Custom attribute for adding button to the component inspector.
/// When the button is pressed, function with passed name is called.
/// </summary>
public class FunctionButtonAttribute : PropertyAttribute
{
    /// <summary>
    /// Width used for the button unless ButtonWidth is set.
    /// </summary>
    static float defaultButtonWidth = 22f;
    /// <summary>
    /// Method or function name.
    /// </summary>
    private readonly string _methodName;

    public string MethodName
    {
        get { return _methodName; }
    }

    /// <summary>
    /// Button text.
    /// </summary>
    private string _buttonName;

    /// <summary>
    /// Falls back to the method name when no text is given, including an empty string.
    /// </summary>
    public string ButtonName
    {
        get { return string.IsNullOrEmpty(_buttonName) ? MethodName : _buttonName; }

        set { _buttonName = value; }
    }

    /// <summary>
    /// Location to display button. After or above the field.
    /// </summary>
    private bool _afterField = false;

    public bool AfterField
    {
        get { return _afterField; }
        set { _afterField = value; }
    }

    /// <summary>
    /// Lets the drawer hide the field itself.
    /// </summary>
    bool _hideField = false;
    public bool HideField
    {
        get { return _hideField; }
        set { _hideField = value; }
    }

    float _buttonWidth = defaultButtonWidth;
    /// <summary>
    /// Width of button. 
    /// </summary>
    public float ButtonWidth
    {
        get { return _buttonWidth; }
        set { _buttonWidth = value; }
    }

    /// <summary>
    /// The method name is fixed at construction and read by the drawer to find the method to call.
    /// </summary>
    public FunctionButtonAttribute(string methodName)
    {
        _methodName = methodName;
    }
}

// Stand-in for EZ GUI's KEYBOARD_INFO: how the on-screen keyboard is opened for a UITextField (passed to
// GetInputText). No keyboard opens here, so it carries nothing.
public struct KEYBOARD_INFO
{
}

internal sealed partial class OptionsForm
{
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }
}

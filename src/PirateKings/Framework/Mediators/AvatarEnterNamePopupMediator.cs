using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Views;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// The pirate name popup: closes once a name is confirmed (an empty name keeps it open).
    /// </summary>
    public class AvatarEnterNamePopupMediator : BasePopupMediator<EmptyPopupData>
    {
        [Inject]
        public AvatarEnterNamePopupView View { get; set; }

        public string EnteredName { get; private set; }

        protected override void Initialize()
        {
            View.NameConfirmed += OnNameConfirmed;
        }

        protected override void Remove()
        {
            View.NameConfirmed -= OnNameConfirmed;
        }

        private void OnNameConfirmed(string pirateName)
        {
            if (string.IsNullOrEmpty(pirateName) || pirateName.Trim().Length == 0)
            {
                return;
            }

            EnteredName = pirateName.Trim();
            Debugger.Log("Pirate name entered: " + EnteredName);
            CloseView(View);
        }
    }
}

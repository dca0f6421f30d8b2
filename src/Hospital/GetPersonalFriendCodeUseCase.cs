/*
 * Returns the player's personal friend code from game state when one is stored. Otherwise it
 * fetches the code from the REST connector, stores it in game state and then reports it. The
 * callback is kept in a field so that OnCodeGet can reach it.
 */
namespace Hospital
{
    public class GetPersonalFriendCodeUseCase
    {
        PersonalFriendCodeRestConnector.OnSuccessPFC onSucces ;

        public void Execute(PersonalFriendCodeRestConnector.OnSuccessPFC onSucces, OnFailure onFailure)
        {
            this.onSucces = onSucces;
            string savedCode = GameState.Get(false).PersonalFriendCode;
            if (!string.IsNullOrEmpty(savedCode))
            {
                onSucces(savedCode);
            }
            else
            {
                PersonalFriendCodeRestConnector.Instance.GetPersonalFriendCode(new PersonalFriendCodeRestConnector.OnSuccessPFC(OnCodeGet),
                    onFailure);
            }
        }

        void OnCodeGet(string code)
        {
            GameState.Get().PersonalFriendCode = code;

            onSucces(code);
        }
    }
}

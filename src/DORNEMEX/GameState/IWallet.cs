namespace DORNEMEX.GameState
{
    /// <summary>
    /// The player's money: the balance and what has been earned in all.
    /// </summary>
    public interface IWallet
    {
        int GetBalance();
        void AddMoney(int amt);
        void RemoveMoney(int amt);
        int GetTotalEarnings();

        /// <summary>
        /// Adds two amounts the way the wallet caps money.
        /// </summary>
        int CalculateMoneySum(int valueA, int valueB);

        object GetSaveData();
        bool NotifyLoad(object data);
    }
}

// Saved as a number in the profile (Cash.Currency); 0 is the default price currency.
public enum Currency
{
    Coins = 0,
    Real = 1,
    Reward = 2
}

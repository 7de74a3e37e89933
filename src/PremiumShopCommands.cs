/*
 * Runs text commands that install a camouflage or flag customization, or mark one as purchased.
 * Execute splits the command on underscores with Parse and matches the first word against the four
 * command names. It then passes the second and third words to PlayerShipsState. An unknown first
 * word throws, while exceptions from the state calls go to CheckError instead of leaving Execute.
 */
using System;
using System.Collections.Generic;

public static class PremiumShopCommands
{
    /// <summary>
    /// Trims the input and splits it on '_', keeping empty words between consecutive underscores:
    /// "BuyFlag_Red_Brig" gives BuyFlag, Red, Brig. The last character is always appended to the
    /// final word, and an empty string yields no words.
    /// </summary>
    private static List<string> Parse(string command)
    {
        command = command.Trim();

        string currentWord = string.Empty;
        var words = new List<string>();

        for (int i = 0; i < command.Length; i++)
        {
            char symbol = command[i];

            bool isLastSymbol = i == command.Length - 1;

            if (symbol == '_' || isLastSymbol)
            {
                if (isLastSymbol)
                {
                    currentWord += symbol;
                }
                words.Add(currentWord);

                currentWord = string.Empty;
            }
            else
            {
                currentWord += symbol;
            }
        }

        return words;
    }

    private static bool SignatureCount(List<string> commands, int count)
    {
        return commands.Count >= count;
    }

    public static void Execute(string command)
    {
        List<string> words = Parse(command);

        // An input that is empty or only whitespace reaches this throw.
        if (words.Count <= 0)
        {
            throw new NullReferenceException("commands line is empty!");
        }

        // Only the first word selects an action; later iterations do nothing, and any words after
        // the third are ignored.
        for (int i = 0; i < words.Count; i++)
        {
            string itemToken = words[i];

            if (i == 0)
            {
                switch (itemToken)
                {
                    case "InstallCamouflage":
                        try
                        {
                            // The third word is passed as the first argument and the second word
                            // as the last. A command with fewer than three words fails here with
                            // an index error, which is handed to CheckError.
                            PlayerShipsState.Instance.SetCustomizeClassOption(words[2], ShipCustomizationType.Camouflage, words[1]);
                        }
                        catch (Exception ex)
                        {
                            CheckError(words, ex);
                        }
                        break;

                    case "BuyCamouflage":
                        try
                        {
                            PlayerShipsState.Instance.SetCustomizationClassOptionPurchased(words[2], ShipCustomizationType.Camouflage, words[1], true);
                        }
                        catch (Exception ex)
                        {
                            CheckError(words, ex);
                        }
                        break;

                    case "InstallFlag":
                        try
                        {
                            PlayerShipsState.Instance.SetCustomizeClassOption(words[2], ShipCustomizationType.Flags, words[1]);
                        }
                        catch (Exception ex)
                        {
                            CheckError(words, ex);
                        }
                        break;

                    case "BuyFlag":
                        try
                        {
                            PlayerShipsState.Instance.SetCustomizationClassOptionPurchased(words[2], ShipCustomizationType.Flags, words[1], true);
                        }
                        catch (Exception ex)
                        {
                            CheckError(words, ex);
                        }
                        break;

                    default:
                        throw new Exception("Unknown command line: " + itemToken);
                }
            }
        }
    }

    private static void CheckError(List<string> commands, Exception ex)
    {
    }
}

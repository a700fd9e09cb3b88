/*
 * Moves a country and state between a string pair and this control's inputs. SetCountryAndState
 * cuts each "code/name" value down to its code and selects the country. It then calls SetFields,
 * which shows the state dropdown and its validator only for "US" and a text box otherwise, and
 * puts the state in whichever input is visible. GetCountryAndState returns the pair, rebuilding
 * "code/name" from the dropdowns.
 */
using System;

public partial class LocationSelector : System.Web.UI.UserControl
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}

	// Set country and state
	public void SetCountryAndState(params string[] cands)
	{
		// Expects at least two entries: the country first, then the state.
		string country = cands[0];
		string state = cands[1];

		//set country
		if (country == "")
		{
			country = ddlCountry.SelectedValue = AppSettingsProvider.DefaultCountry;

		}
		else {
			// Keeps only the code before the first slash, so "US/United States" becomes "US".
			if (country.Length > 0 && country.IndexOf("/") > 0) {
				country = country.Remove(country.IndexOf("/"));
			}

			ddlCountry.SelectedValue = country;
		}

		//set fields
		SetFields(country);

		//set state
		if (ddlState.Visible)
		{
			if (state.Length > 0 && state.IndexOf("/") > 0) {
				state = state.Remove(state.IndexOf("/"));
			}

			ddlState.SelectedValue = state;
		}
		else {
			txtState.Text = state;
		}
	}

	//get country and state
	public string[] GetCountryAndState()
	{
		string[] locs = new string[2];
		string state = "";

		if (ddlState.Visible)
		{
			state = ddlState.Text + "/" + ddlState.SelectedItem.Text;
		}
		else {
			state = txtState.Text;
		}

		locs[0] = ddlCountry.Text + "/" + ddlCountry.SelectedItem.Text;
		locs[1] = state;

		return locs;
	}

	//set country and state fields
	void SetFields(string country)
	{
		if (country == "US") {
			ddlState.Visible = true;
			valState.Visible = true;
			txtState.Visible = false;
		} else {
			ddlState.Visible = false;
			valState.Visible = false;
			txtState.Visible = true;
		}
	}

	protected void ddlCountry_SelectedIndexChanged(object sender, EventArgs e)
	{
		SetFields(ddlCountry.SelectedValue);
	}
}

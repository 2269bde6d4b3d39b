/*
 * Settings dialog. InitOnce first runs Init, which finds every button and label under bg,
 * localizes the static texts by key and draws the current sound and music state; Register then
 * wires the five clicks. The music and sound buttons flip the matching AudioManager flag, redraw
 * that row and play the click tone. Rate us and suggestion call Utility helpers, and close pops
 * the context. OnExit destroys the view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ZendaRa
{
    public class SettingView : BaseView 
    {
        private Button music;
        private Button sound;
        private Button rateUs;
        private Button suggestion;
        private Button close;
        private Text musicText;
        private Text soundText;
        private Text rateUsText;
        private Text suggestionText;
        private Text title;
     

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
        }
        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            // The dialog is destroyed on exit instead of being kept hidden.
            Destroy(gameObject);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }

        public override void InitOnce()
        {
            // Init must precede Register, because Register adds listeners to the button fields
            // that Init assigns, and a null field would throw.
            Init();
            Register();
        }
        private void Init()
        {
            music = this.transform.Find("bg/music").GetComponent<Button>();
            musicText = this.transform.Find("bg/music/Text").GetComponent<Text>();
            sound = this.transform.Find("bg/sound").GetComponent<Button>();
            soundText = this.transform.Find("bg/sound/Text").GetComponent<Text>();
            rateUs = this.transform.Find("bg/rateUs").GetComponent<Button>();
            suggestion = this.transform.Find("bg/suggestion").GetComponent<Button>();
            close = this.transform.Find("bg/close").GetComponent<Button>();
            title = this.transform.Find("bg/title/Text").GetComponent<Text>();
            rateUsText = this.transform.Find("bg/rateUs/Text").GetComponent<Text>();
            suggestionText = this.transform.Find("bg/suggestion/Text").GetComponent<Text>();
         
            title.text = LTLocalization.GetText("22");
            rateUsText.text = LTLocalization.GetText("26");
            suggestionText.text = LTLocalization.GetText("25");
            // The refresh methods write to soundText and musicText, so they run only after every
            // lookup above.
            RefreshSoundStatus();
            RefreshMusicStatus();
          
        }

        private void Register()
        {
            music.onClick.AddListener(OnClickMusic);
            sound.onClick.AddListener(OnClickSound);
            rateUs.onClick.AddListener(OnClickRateUs);
            suggestion.onClick.AddListener(OnClickSuggestions);
            close.onClick.AddListener(OnClickReturnBack);
        }

        private void OnClickMusic()
        {
            // The flag is flipped before the refresh, so the label and icons draw the new state;
            // turning music off switches the state text from key 44 to key 45.
            AudioManager.Instance.MusicStatus = !AudioManager.Instance.MusicStatus;
            RefreshMusicStatus();
            // The click tone is requested after the new music setting is stored.
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        }

        private void OnClickSound()
        {
            AudioManager.Instance.SoundStatus = !AudioManager.Instance.SoundStatus;
            RefreshSoundStatus();
            // The click tone is requested after the new sound setting is stored.
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);

        }

        private void OnClickRateUs()
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            Utility.RateUs();
        }

        private void OnClickSuggestions()
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            // The address comes from the plugin manager configuration held by ZendaRaData.
            Utility.SendEmail(ZendaRaData.Instance.pluginManagerConfig.developerEmail);
        }

        private void OnClickReturnBack()
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            Singleton<ContextManager>.Instance.Pop();
        }


        private void RefreshSoundStatus()
        {
            // The label is the sound name, a colon and the state text (key 44 when on, 45 when
            // off), and exactly one of the soundOn and soundOff icons is left active.
            if (AudioManager.Instance.SoundStatus)
            {
                soundText.text = LTLocalization.GetText("24") + ":" + LTLocalization.GetText("44");
                this.transform.Find("bg/sound/soundOn").gameObject.SetActive(true);
                this.transform.Find("bg/sound/soundOff").gameObject.SetActive(false);
            }
            else
            {
                this.soundText.text = LTLocalization.GetText("24") + ":" + LTLocalization.GetText("45");
                this.transform.Find("bg/sound/soundOn").gameObject.SetActive(false);
                this.transform.Find("bg/sound/soundOff").gameObject.SetActive(true);
            }
        }

        private void RefreshMusicStatus()
        {
            // Same scheme for music: name key 23, state key 44 or 45, and exactly one of musicOn
            // and musicOff active.
            if (AudioManager.Instance.MusicStatus)
            {
                this.musicText.text = LTLocalization.GetText("23") + ":" + LTLocalization.GetText("44");
                this.transform.Find("bg/music/musicOn").gameObject.SetActive(true);
                this.transform.Find("bg/music/musicOff").gameObject.SetActive(false);
            }
            else
            {
                this.musicText.text = LTLocalization.GetText("23") + ":" + LTLocalization.GetText("45");
                this.transform.Find("bg/music/musicOn").gameObject.SetActive(false);
                this.transform.Find("bg/music/musicOff").gameObject.SetActive(true);
            }
        }
    }
}

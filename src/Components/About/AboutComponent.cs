/*
 * Fills the scrolling About screen at startup. It creates one staff item per staff entry and one
 * thanks item per thanks entry, both in StaffContainer, then one technology item per entry in
 * TechnologyContainer, followed by the version text. Each item receives the
 * RepeatScrollComponent's ScrollMask as its ParentMask, so it can hide its contents outside the
 * visible area. Scrolling starts only after every item has been created.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Business;
using Assets.Scripts.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.About
{
    public class AboutComponent : MonoBehaviour
    {
        public GameObject AboutStaffPrefab;
        public GameObject AboutThanksPrefab;
        public GameObject AboutTechnologyPrefab;

        public GameObject StaffContainer;
        public GameObject TechnologyContainer;

        public Text Version;

        
        private void Start()
        {
            var parentMask = GetComponent<RepeatScrollComponent>().ScrollMask;

            // Staff
            foreach (var staffMember in GetStaffMembers())
            {
                // Staff entries are instantiated before thanks entries into the same container.
                var aboutStaffComponent = GUIHelper.Instanciate(AboutStaffPrefab, StaffContainer).GetComponent<AboutStaffComponent>();
                aboutStaffComponent.StaffMember = staffMember;
                aboutStaffComponent.ParentMask = parentMask;
            }

            foreach (var thanks in GetSpecialThanks())
            {
                var aboutThanksComponent = GUIHelper.Instanciate(AboutThanksPrefab, StaffContainer).GetComponent<AboutThanksComponent>();
                aboutThanksComponent.SpecialThanks = thanks;
                aboutThanksComponent.ParentMask = parentMask;
                // Thanks items need Refresh to build their texts. Staff and technology items fill
                // theirs in their own Start, which Unity runs after this loop has set their data.
                aboutThanksComponent.Refresh();
            }

            //Technology
            foreach (var technology in GetTechnologies())
            {
                var aboutTechnologyComponent = GUIHelper.Instanciate(AboutTechnologyPrefab, TechnologyContainer)
                                .GetComponent<AboutTechnologyComponent>();
                aboutTechnologyComponent.Technology = technology;
                aboutTechnologyComponent.ParentMask = parentMask;
            }

            Version.text = string.Format("Version {0} \n(c) 2015 GROUPE ELVENIX, Inc.", DeviceVersion.Version);

            var repeatScrollComponent = GetComponent<RepeatScrollComponent>();

            // Started last, so the scroll begins with every item already created.
            if (repeatScrollComponent != null)
                repeatScrollComponent.StartScroll();
        }

        private static StaffMember[] GetStaffMembers()
        {
            // An empty Quote makes AboutStaffComponent hide its quote text.
            return new[]
                   {
                       new StaffMember {Name = "Alex MORIN", Position = "Product Owner", Quote = string.Empty},
                       new StaffMember {Name = "Sam DURAND", Position = "Lead Graphic Designer", Quote = string.Empty},
                       new StaffMember {Name = "Chris LAMBERT", Position = "Lead Developer", Quote = string.Empty},
                       new StaffMember {Name = "Jordan PETIT", Position = "Full Stack Developer", Quote = string.Empty},
                       new StaffMember {Name = "Robin FAURE", Position = "Unity Developer", Quote = string.Empty},
                       new StaffMember {Name = "Taylor ROUX", Position = "C# Developer", Quote = string.Empty},
                   };
        }

        private static SpecialThanks[] GetSpecialThanks()
        {
            // The second entry has no names, so it shows only its centred title. The first entry
            // keeps the default UpperLeft alignment.
            return new[]
                   {
                       new SpecialThanks {Title = "Previous Staff Members:", Name = new[] {"Casey MOREAU"}},
                       new SpecialThanks
                       {
                           Title = "And a huge THANK YOU to other Beta testers, great rivals, and friends!",
                           TitleTextAlignement = TextAnchor.UpperCenter,
                           Name = null
                       },
                   };
        }

        private static Technology[] GetTechnologies()
        {
            // Logo is an asset name that AboutTechnologyComponent loads as a sprite from a bundle.
            return new[]
                   {
                       new Technology {Title = "Unity 3D", Copyright = "(c) 2014 Unity Technologies ApS.", Logo = "about-unity3d"},
                       new Technology {Title = "Mono", Copyright = "(c) 2011 Novell, Inc..", Logo = "about-mono"},
                       new Technology {Title = "MediaInfo", Copyright = "(c) 2014 MediaArea.net SARL.", Logo = "about-MediaInfo_Logo"},
                   };
        }
    }
}
